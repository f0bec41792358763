/*
 * Moves an object around a looping path at constant speed, with its right axis easing toward the
 * direction of travel on each physics step.
 */
using DG.Tweening;
using UnityEngine;

namespace PRIRAVIO
{
    public class PRIRAVIO_Fish : MonoBehaviour
    {
        public Vector3 lastPos;
        public float speed;
        public Vector3[] path;

        // Use this for initialization
        void Start()
        {

            // Turns transform.right onto the first path segment, so path needs at least two
            // points.
            Vector3 outAxisVec = Vector3.Cross(transform.right, path[1] - path[0]);
            float rotationAngle = Vector3.Angle(transform.right, path[1] - path[0]);
            transform.Rotate(outAxisVec, rotationAngle, Space.World);


            DG.Tweening.Tweener tweenDemo = transform.DOPath(path, speed, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetSpeedBased();
        }

        void FixedUpdate()
        {
            Vector3 nowE = Vector3.zero, nexE = Vector3.zero;
            if (transform.position - lastPos != Vector3.zero)
            {
                Vector3 oAxisVec = Vector3.Cross(transform.right, transform.position - lastPos);
                float rAngle = Vector3.Angle(transform.right, transform.position - lastPos);
                // The target rotation is found by applying the turn, reading the angles and
                // restoring them. It is then tweened over rAngle / 50 s, so a 25° turn takes 0.5
                // s.
                nowE = transform.rotation.eulerAngles;
                transform.Rotate(oAxisVec, rAngle, Space.World);
                nexE = transform.rotation.eulerAngles;
                transform.rotation = Quaternion.Euler(nowE);
                transform.DORotate(nexE, rAngle / 50, RotateMode.Fast);

                lastPos = transform.position;
            }

        }
    }
}
