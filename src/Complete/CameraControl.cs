using UnityEngine;
using UnityEngine.SceneManagement;

namespace Complete
{
    public class CameraControl : MonoBehaviour
    {
        public float m_DampTime = 0.2f;                 // Approximate time for the camera to refocus.
        public float m_ScreenEdgeBuffer = 4f;           // Space between the top/bottom most target and the screen edge.
        public float m_MinSize = 6.5f;                  // The smallest orthographic size the camera can be.
        public Transform[] m_Targets; // All the targets the camera needs to encompass.

        public GameObject youWin; 
        private Camera m_Camera;                        // Used for referencing the camera.
        private float m_ZoomSpeed;                      // Reference speed for the smooth damping of the orthographic size.
        private Vector3 m_MoveVelocity;                 // Reference velocity for the smooth damping of the position.
        private Vector3 m_DesiredPosition;              // The position the camera is moving towards.


        private void Awake ()
        {
            m_Camera = GetComponentInChildren<Camera>();
        }

        private void FixedUpdate ()
        {
            Move();
            Zoom();
        }

        void Move()
        {
            FindAveragePosition();

            transform.position = Vector3.SmoothDamp(transform.position, m_DesiredPosition, ref m_MoveVelocity, m_DampTime);
        }


        void FindAveragePosition()
        {
            Vector3 averagePos = new Vector3();
            int numTargets = 0;

            for (int i = 0; i < m_Targets.Length; i++)
            {
                // Inactive targets (eliminated crabs) are ignored for both centring and sizing.
                if (!m_Targets[i].gameObject.activeSelf)
                    continue;

                averagePos += m_Targets[i].position;
                numTargets++;
            }
            // Exactly one active target means a winner. This runs every fixed step, so RestartGame
            // is scheduled repeatedly, and the first call to fire reloads the scene.
            if(numTargets == 1)
            {
                youWin.SetActive(true);
                Invoke("RestartGame", 5);
            }

            // With no active targets, averagePos stays zero and the camera heads for the origin.
            if (numTargets > 0)
                averagePos /= numTargets;

            // Height is kept, so only the horizontal position follows the crabs.
            averagePos.y = transform.position.y;

            m_DesiredPosition = averagePos;
        }


        void Zoom()
        {
            float requiredSize = FindRequiredSize();
            m_Camera.orthographicSize = Mathf.SmoothDamp(m_Camera.orthographicSize, requiredSize, ref m_ZoomSpeed, m_DampTime);
        }


        float FindRequiredSize()
        {
            // Local space makes x and y match the camera's screen axes.
            Vector3 desiredLocalPos = transform.InverseTransformPoint(m_DesiredPosition);

            float size = 0f;

            for (int i = 0; i < m_Targets.Length; i++)
            {
                if (!m_Targets[i].gameObject.activeSelf)
                    continue;

                Vector3 targetLocalPos = transform.InverseTransformPoint(m_Targets[i].position);

                Vector3 desiredPosToTarget = targetLocalPos - desiredLocalPos;

                // Orthographic size is half the view height.
                size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.y));

                // Horizontal distance is divided by aspect to get the same units. With aspect
                // 16/9, a target 8 units aside needs size 4.5.
                size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.x) / m_Camera.aspect);
            }

            size += m_ScreenEdgeBuffer;

            // For example, a farthest offset of 1 plus buffer 4 gives 5, which is raised to the
            // 6.5 floor.
            size = Mathf.Max(size, m_MinSize);

            return size;
        }


        /// <summary>
        /// Snaps position and size at once instead of damping.
        /// </summary>
        public void SetStartPositionAndSize()
        {
            FindAveragePosition();

            transform.position = m_DesiredPosition;

            m_Camera.orthographicSize = FindRequiredSize();
        }

    private void RestartGame()
    {
        // Reloading by build index restarts the current round.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
}
