using UnityEngine;

namespace PRIRAVIO
{
    /// <summary>
    /// Bobs the object up and down around the local position it had when it woke, while enabled.
    /// </summary>
    public class FloatObject : MonoBehaviour
    {
        public Vector3 m_StartPosition;
        public float m_Height = 0.1f;
        public float m_Speed = 3f;

        void Awake()
        {
            m_StartPosition = transform.localPosition;
        }

        void Update()
        {
            transform.localPosition = m_StartPosition + Vector3.up * (Mathf.Sin(Time.time * m_Speed) * m_Height);
        }
    }
}
