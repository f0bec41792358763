/*
 * Logs in to the hall server and reads back the result. On Start, a coroutine connects to
 * LibAlg.IP on LibAlg.hallPort and checks the state every 0.1 s until it is no longer connecting.
 * If the connection did not drop, it packs LibAlg.run.id and LibAlg.run.password into a buffer and
 * sends a Login command. Update polls for incoming commands each frame. A Login reply's status
 * byte sets LibAlg.run.login_hall, and the connection is then closed. Disabling the component or
 * quitting the app also disconnects.
 */
using System.Collections;
using GARSARA.Net;


namespace GARSARA.Poker
{
    public class NetworkLoginHall : UnityEngine.MonoBehaviour
    {

        private Network mNetwork = new Network();
        /// <summary>
        /// Receive buffer, reused and passed by ref to GetCommand every frame.
        /// </summary>
        private byte[] mCmdBuf = new byte[256];


        void Start()
        {
            StartCoroutine(LoginHall());
        }

        // Update is called once per frame
        void Update()
        {
            GetCmdType();
        }

        void OnEnable()
        {
        }


        void OnDisable()
        {
            mNetwork.Disconnect();
        }


        void OnApplicationQuit()
        {
            mNetwork.Disconnect();
        }

        CmdType GetCmdType()
        {
            // Every command except Login, including Logout, is only returned without being
            // handled.
            CmdType ret = (CmdType)mNetwork.GetCommand(ref mCmdBuf);
            // The login status byte is read at offset 4 of the buffer, and j moves past it.
            int j = 4;
            switch (ret)
            {
                case CmdType.Login:
                    {
                        byte bRet = mCmdBuf[j++];
                        // For example, a reply byte of 2 sets UserPasswordError, and an unlisted
                        // value such as 7 resets the status to Idle.
                        switch (bRet)
                        {
                            case 0:
                                {
                                    LibAlg.run.login_hall = LoginStatus.Success;
                                }
                                break;
                            case 1:
                                {
                                    LibAlg.run.login_hall = LoginStatus.UserNameInvalid;
                                }
                                break;
                            case 2:
                                {
                                    LibAlg.run.login_hall = LoginStatus.UserPasswordError; ;
                                }
                                break;
                            default:
                                {
                                    LibAlg.run.login_hall = LoginStatus.Idle;
                                }
                                break;
                        }
                        print("Login ret = " + bRet);
                        // Disconnects after any login reply, so the hall connection serves one
                        // login exchange.
                        mNetwork.Disconnect();
                    }
                    break;

                case CmdType.Logout:
                    break;

                default:
                    break;
            }
            return (ret);
        }

        IEnumerator LoginHall()
        {
            byte[] buf = new byte[100];
            ushort cnt = 0;
            mNetwork.Connect(LibAlg.IP, LibAlg.hallPort);
            // This loop has no timeout, so it keeps waiting for as long as the state stays
            // Connecting.
            while (mNetwork.status == Network.State.Connecting)
            {
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }
            if (mNetwork.status == Network.State.Disconnected)
            {
                print("Disconnect break");
                yield break;
            }
            // cnt is passed by ref through both StringToUc calls so the password follows the id,
            // and its final value is the length given to SendCommand.
            cnt = 0;
            Network.StringToUc(LibAlg.run.id, buf, ref cnt);
            Network.StringToUc(LibAlg.run.password, buf, ref cnt);
            mNetwork.SendCommand(CmdType.Login, buf, cnt);
        }

    }
}
