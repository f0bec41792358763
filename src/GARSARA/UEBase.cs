/*
 * Base for Spawn-derived scene components that need shared scene objects and conversions between
 * the main camera and the NGUI camera. The first Init call runs OnInit, which finds the UI,
 * cameras and audio and particle handlers by path from the root, plus the PrizeType and WinScore
 * children. The other helpers use those references, so Init must run before them. The virtual
 * methods supply defaults that subclasses can replace.
 */
using UnityEngine;
using System.Collections;
using GARSARA.Poker;

namespace GARSARA{
    public class UEBase : Spawn {
        protected UIHandle mUIHandle;

        protected UIGlobal mUIGlobal;

        protected ViewManager mViewManager;

        protected ToolsCameraMain mCameraMain;
        protected ToolsCameraNGUI mCameraNGUI;
        protected Transform mCameraBackground;

        protected AudioHandle mAudioHandle;

        protected ParticleHandle mParticleHandle;

        protected bool mInit;
        protected Transform mPrizeType;
        protected Transform mWinScore;

        /// <summary>
        /// An x of 10000 marks center as not yet read. The first read replaces it with the UI
        /// handle's parent position and caches it.
        /// </summary>
        Vector3 mCenter = new Vector3(10000, 0, 0);

        protected Vector3 center {
            get {
                if (mCenter.x == 10000) {
                    mCenter = mUIHandle.transform.parent.position;
                }
                return mCenter;
            }
        }

        /// <summary>
        /// center expressed in this object's local space.
        /// </summary>
        protected Vector3 localCenter {
            get {
                return transform.InverseTransformPoint(center);
            }
        }

        protected virtual void Start() {
        }

        protected virtual void Update() {
        }

        // 逻辑层调用 只有一次
        protected virtual void OnInit() {
            mUIHandle = transform.GetComponentInParent<UIHandle>();
            mUIGlobal = transform.root.Find("UI/Global").GetComponent<UIGlobal>();
            mViewManager = transform.root.GetComponent<ViewManager>();
            mCameraMain = transform.root.Find("Main Camera").GetComponent<ToolsCameraMain>();
            mCameraNGUI = transform.root.Find("UI").Find("Camera").GetComponent<ToolsCameraNGUI>();
            mCameraBackground = transform.root.Find("Main Camera/Background Camera");
            mAudioHandle = transform.root.Find("AudioHandle").GetComponent<AudioHandle>();
            mParticleHandle = transform.root.Find("ParticleHandle").GetComponent<ParticleHandle>();

            mPrizeType = transform.Find("PrizeType");
            mWinScore = transform.Find("WinScore");
        }

        /// <summary>
        /// bet and score are not used here; the base only runs OnInit on the first call.
        /// </summary>
        public virtual void Init(int bet, int score) {
            if (!mInit) {
                mInit = true;
                OnInit();
            }
        }

        protected void InitUI() {
            // The pool is named from the UI handle's name followed by this object's name, so
            // OnInit must already have set mUIHandle.
            pool = CreatePool(mUIHandle.name + transform.name);
            pool.matchPoolScale = true;
            pool.transform.localScale = Vector3.one;
        }

        // 3D坐标转2D坐标
        protected virtual Vector3 Position3DTo2D(Vector3 position) {
            position = mCameraMain.WorldToCameraWorld(position, mCameraNGUI, 0.001f);
            return position;
        }

        // 2D坐标转3D坐标
        protected virtual Vector3 Position2DTo3D(Vector3 position) {
            position = mCameraNGUI.WorldToCameraWorld(position, mCameraMain, 5);
            return position;
        }
        // 3D角度转2D角度
        protected virtual Vector3 Euler3DTo2D(Vector3 eulerAngle) {
            // Yaw becomes a negated z rotation, so (0, 30, 0) gives (0, 0, -30). Euler2DTo3D
            // reverses this.
            eulerAngle = new Vector3(0, 0, -eulerAngle.y);
            return eulerAngle;
        }
        // 2D角度转3D角度
        protected virtual Vector3 Euler2DTo3D(Vector3 eulerAngle) {
            eulerAngle = new Vector3(0, -eulerAngle.z, 0);
            return eulerAngle;
        }

        // 转换到z平面 v
        protected virtual Vector3 ToReferencePlane(Vector3 position, float y) {
            // Converts to the main camera's view space, sets the depth to the camera's world
            // height minus y, then converts back to world space.
            position = mCameraMain.WorldToView(position);
            position.z = mCameraMain.transform.position.y - y;
            position = mCameraMain.ViewToWorld(position);
            return position;
        }

        // 转换到z平面
        protected virtual Vector3 ToReferencePlane(Vector3 position) {
            // Uses a default height of 25.
            return ToReferencePlane(position, 25);
        }

        // 显示中奖类型
        protected virtual IEnumerator CShowPrizeType(int bet, int score) {
            // By default it waits one frame and ends.
            yield return null;
        }
    }
}
