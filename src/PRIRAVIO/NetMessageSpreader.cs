/*
 * Connects the betting scene to the server. Awake publishes the component as the static instance
 * and caches the hall's shared data. While the component is enabled, handlers are subscribed to
 * Messenger events by name. Each handler reads its message's fields in wire order, stores the
 * round's values in AppConst and passes them to PRIRAVIO_SceneManager. Requests go out through
 * send, and Start sends the first one, which takes the seat. The bet-start handler starts a
 * countdown, and when it runs out onBetTimeOut ends betting. Because fields are read one after
 * another, every read order must match the server's order exactly.
 */
using UnityEngine;
using UnityNetwork;

namespace PRIRAVIO
{
    /// <summary>
    /// The scene's only link to the server: sends the player's requests and hands what the server
    /// sends on to PRIRAVIO_SceneManager, keeping the round's values in AppConst.
    /// Messages, ints and strings in this order:
    ///   21 (sent) sit down: game, table, seat.
    ///   21 players: table, count, then for each: table, seat, score, name, 1 (the hall's layout).
    ///   49 table: table, minBet, maxBet, addBet, bossBet, betTime, scale, limit (the hall's layout).
    ///   208 own info: name, score, caijin.
    ///   100 bet phase: round, seconds left, caijin, then the 11 animals' times.
    ///   101 (sent) the 11 stakes; (received) the table's 11 totals.
    ///   105 bets refused: score, then the 11 stakes the server holds.
    ///   103 result: prizeType, startRotatePos, prizeScore, score, caijin, prizeCount, then for each
    ///       prize its slot on the wheel and its animal.
    ///   104 history: count, then the animals, oldest first.
    ///   36 / 204 / 206 (after 36, 205, 207): online, score, warehouse score (204 and 206 without online).
    ///   47 system message: text.
    /// </summary>
    public class NetMessageSpreader : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is ready before any Start runs. The scene manager and UI reach the
        /// send methods through it.
        /// </summary>
        public static NetMessageSpreader instance;
        /// <summary>
        /// Number of values in every per-animal loop: stakes, times, totals and refused stakes. The
        /// server must send exactly this many, or every later field is read out of place.
        /// </summary>
        public const int ANIMAL_COUNT = 11;

        /// <summary>
        /// Holds the game, table and seat picked in the hall. play_score is written back here, so
        /// the hall can show the latest score.
        /// </summary>
        private playShareData shareData;

        void Awake()
        {
            instance = this;
            shareData = playShareData.getInstance();
        }

        /// <summary>
        /// Each AddListener has a matching RemoveListener in OnDisable with the same delegate, so a
        /// disabled spreader stops handling messages. Two warehouse events share one handler
        /// because both replies carry the score and then the warehouse amount.
        /// </summary>
        void OnEnable()
        {
            Messenger.AddListener<NetBitStream>("tableDispatch", playersMessage);
            Messenger.AddListener<NetBitStream>("tableInfoDispatch", tableInfoMessage);
            Messenger.AddListener<NetBitStream>("playGetPersonalMessage", userInfoMessage);
            Messenger.AddListener<NetBitStream>("gameStartMessage", betStartMessage);
            Messenger.AddListener<NetBitStream>("totalBetMessage", totalBetMessage);
            Messenger.AddListener<NetBitStream>("faildBetMessage", faildBetMessage);
            Messenger.AddListener<NetBitStream>("gameResultMessage", gameResultMessage);
            Messenger.AddListener<NetBitStream>("gameHistoryMessage", gameHistoryMessage);
            Messenger.AddListener<NetBitStream>("getPlayCountMessage", playCountMessage);
            Messenger.AddListener<NetBitStream>("playGetgetWarehouseMessage", warehouseMessage);
            Messenger.AddListener<NetBitStream>("playGetSaveWarehouseMessage", warehouseMessage);
            Messenger.AddListener<NetBitStream>("playSystemWarningMessage", systemMessage);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<NetBitStream>("tableDispatch", playersMessage);
            Messenger.RemoveListener<NetBitStream>("tableInfoDispatch", tableInfoMessage);
            Messenger.RemoveListener<NetBitStream>("playGetPersonalMessage", userInfoMessage);
            Messenger.RemoveListener<NetBitStream>("gameStartMessage", betStartMessage);
            Messenger.RemoveListener<NetBitStream>("totalBetMessage", totalBetMessage);
            Messenger.RemoveListener<NetBitStream>("faildBetMessage", faildBetMessage);
            Messenger.RemoveListener<NetBitStream>("gameResultMessage", gameResultMessage);
            Messenger.RemoveListener<NetBitStream>("gameHistoryMessage", gameHistoryMessage);
            Messenger.RemoveListener<NetBitStream>("getPlayCountMessage", playCountMessage);
            Messenger.RemoveListener<NetBitStream>("playGetgetWarehouseMessage", warehouseMessage);
            Messenger.RemoveListener<NetBitStream>("playGetSaveWarehouseMessage", warehouseMessage);
            Messenger.RemoveListener<NetBitStream>("playSystemWarningMessage", systemMessage);
        }

        /// <summary>
        /// Unity runs Awake, then OnEnable, then Start, so the listeners are in place before the
        /// sit-down request whose replies they handle.
        /// </summary>
        void Start()
        {
            // Takes the seat picked in the hall; the server answers with the table and the round.
            AppConst.roomID = shareData.play_currentGame;
            // For example, game 3, table 2 and seat 5 give the ints 21, 3, 2, 5 on the wire.
            send(21, shareData.play_currentGame, shareData.play_currentTable, shareData.play_currentSeat);
        }

        /// <summary>
        /// Writes the id and then each value as an int in argument order. The header is encoded
        /// only after the body is complete. When no ChatClient singleton exists, the message is
        /// dropped without any error.
        /// </summary>
        private void send(int id, params int[] values)
        {
            NetBitStream stream = new NetBitStream();
            stream.WriteInt(id);
            // With no values only the id is written, as with the three get requests.
            for (int i = 0; i < values.Length; i++)
            {
                stream.WriteInt(values[i]);
            }
            stream.EncodeHeader();
            ChatClient client = ChatClient.GetSingleton();
            if (client != null)
            {
                client._chatMgr.Send(stream);
            }
        }

        public void sendGetPlayCountMessage()
        {
            send((int)MessageIdentifiers.ID.ID_SEND_GET_ALL_PLAY_COUNT);
        }

        public void sendPlayBetMessage()
        {
            // An int array passed to a params parameter is used as it is, so the stakes follow the
            // id in animal index order.
            send((int)MessageIdentifiers.ID.ID_SEND_BET_INFO, PRIRAVIO_SceneManager.instance.AnimalScore);
        }

        public void sendGetWareScore205()
        {
            send((int)MessageIdentifiers.ID.ID_SEND_GET_WAREHOUSE_SCORE);
        }

        public void sendGetWareScore207()
        {
            send((int)MessageIdentifiers.ID.ID_SEND_SAVE_WAREHOUSE_SCORE);
        }

        /// <summary>
        /// The leave request is handed to the client before the scene change, which disables this
        /// object and removes its listeners.
        /// </summary>
        public void onQuiteClick()
        {
            send((int)NetCommand.CS_SM_LEAVEFROMTABLE, shareData.play_currentGame, shareData.play_currentTable);
            Application.LoadLevel(playShareData.FISH_EXIT_GAME);
        }

        /// <summary>
        /// The countdown of the bet phase ran out: clicks no longer bet until the next round.
        /// </summary>
        public void onBetTimeOut()
        {
            PRIRAVIO_SceneManager.instance.isYazhu = false;
        }

        /// <summary>
        /// names is indexed by seat, and index 0 is never used. Seats 1 to 6 are each given a name
        /// afterwards, with null for any seat no record filled.
        /// </summary>
        void playersMessage(NetBitStream stream)
        {
            int table, count, seat, score, on;
            string name;
            string[] names = new string[7];
            // This first table value only moves the reader forward; each record overwrites it.
            stream.ReadInt(out table);
            stream.ReadInt(out count);
            // Every record is read in full, even when its seat is out of range, so the next record
            // starts in the right place.
            for (int i = 0; i < count; i++)
            {
                stream.ReadInt(out table);
                stream.ReadInt(out seat);
                stream.ReadInt(out score);
                stream.ReadString(out name);
                // Read only to reach the next record.
                stream.ReadInt(out on);
                if (seat >= 1 && seat <= 6)
                {
                    names[seat] = name;
                }
            }
            for (int i = 1; i <= 6; i++)
            {
                PRIRAVIO_SceneManager.instance.setPlayersInfo(i, names[i]);
            }
        }

        /// <summary>
        /// addBet and bossBet are read into a throwaway local only to reach betTime. The bet limits
        /// and table id stay in AppConst.
        /// </summary>
        void tableInfoMessage(NetBitStream stream)
        {
            int value;
            stream.ReadInt(out AppConst.tableID);
            stream.ReadInt(out AppConst.minBet);
            stream.ReadInt(out AppConst.maxBet);
            stream.ReadInt(out value);
            stream.ReadInt(out value);
            stream.ReadInt(out AppConst.betTime);
        }

        /// <summary>
        /// The name is only shown, while the score and caijin are also kept in AppConst for later
        /// messages.
        /// </summary>
        void userInfoMessage(NetBitStream stream)
        {
            string name;
            stream.ReadString(out name);
            stream.ReadInt(out AppConst.currentPlayerScore);
            stream.ReadInt(out AppConst.caijinCount);
            PRIRAVIO_SceneManager.instance.setCurrentUserInfo(name, AppConst.currentPlayerScore, AppConst.caijinCount);
        }

        /// <summary>
        /// round is read only to reach the seconds field. Steps run in this order: animal times,
        /// caijin, then yazhu opens betting and the countdown starts from betTime, for example 20
        /// seconds, and ends in onBetTimeOut.
        /// </summary>
        void betStartMessage(NetBitStream stream)
        {
            int round;
            stream.ReadInt(out round);
            stream.ReadInt(out AppConst.betTime);
            stream.ReadInt(out AppConst.caijinCount);
            // A fresh array is made each round, so any holder of the old array keeps last round's
            // times.
            AppConst.animalsTime = new int[ANIMAL_COUNT];
            for (int i = 0; i < ANIMAL_COUNT; i++)
            {
                stream.ReadInt(out AppConst.animalsTime[i]);
                PRIRAVIO_SceneManager.instance.setAnimalTime(i, AppConst.animalsTime[i]);
            }
            PRIRAVIO_SceneManager.instance.setCurrentUserCaijin(AppConst.caijinCount);
            PRIRAVIO_SceneManager.instance.yazhu();
            PRIRAVIO_SceneManager.instance.startTimeCounter(onBetTimeOut, AppConst.betTime);
        }

        /// <summary>
        /// Totals arrive in animal index order and replace what each animal shows.
        /// </summary>
        void totalBetMessage(NetBitStream stream)
        {
            int total;
            for (int i = 0; i < ANIMAL_COUNT; i++)
            {
                stream.ReadInt(out total);
                PRIRAVIO_SceneManager.instance.setAnimalTotalScore(i, total);
            }
        }

        /// <summary>
        /// Each animal's stake is set to what the server holds, and then the score the server
        /// reports is shown.
        /// </summary>
        void faildBetMessage(NetBitStream stream)
        {
            int score, stake;
            stream.ReadInt(out score);
            for (int i = 0; i < ANIMAL_COUNT; i++)
            {
                stream.ReadInt(out stake);
                PRIRAVIO_SceneManager.instance.ChangeAnimaScore(i, stake);
            }
            PRIRAVIO_SceneManager.instance.setCurrentUserScore(score);
        }

        /// <summary>
        /// Fields are read in wire order into AppConst, and play_score mirrors the new score for
        /// the hall. Each prize has two ints: its slot on the wheel and its animal.
        /// </summary>
        void gameResultMessage(NetBitStream stream)
        {
            stream.ReadInt(out AppConst.prizeType);
            stream.ReadInt(out AppConst.startRotatePos);
            stream.ReadInt(out AppConst.prizeScore);
            stream.ReadInt(out AppConst.currentPlayerScore);
            stream.ReadInt(out AppConst.caijinCount);
            shareData.play_score = AppConst.currentPlayerScore;
            stream.ReadInt(out AppConst.prizeCount);
            // A prizeCount of 0 gives an empty array, and no prize fields are read.
            AppConst.prizes = new PrizeInfo[AppConst.prizeCount];
            for (int i = 0; i < AppConst.prizeCount; i++)
            {
                AppConst.prizes[i] = new PrizeInfo();
                stream.ReadInt(out AppConst.prizes[i].animaGameIndex);
                stream.ReadInt(out AppConst.prizes[i].animaUIIndex);
            }
            // Set only after every field of the result is stored, just before kaijiang starts the
            // spin.
            AppConst.isInited = true;
            PRIRAVIO_SceneManager.instance.setCurrentUserCaijin(AppConst.caijinCount);
            PRIRAVIO_SceneManager.instance.kaijiang();
        }

        /// <summary>
        /// Animals are shown oldest first. The second argument is true only for the last one, so
        /// the scene can tell when the list is complete. A count of 0 shows nothing.
        /// </summary>
        void gameHistoryMessage(NetBitStream stream)
        {
            int count, id;
            stream.ReadInt(out count);
            for (int i = 0; i < count; i++)
            {
                stream.ReadInt(out id);
                PRIRAVIO_SceneManager.instance.showHistory(id, i == count - 1);
            }
        }

        /// <summary>
        /// The online count is read only to reach the score fields, which follow the warehouse
        /// layout.
        /// </summary>
        void playCountMessage(NetBitStream stream)
        {
            int online;
            stream.ReadInt(out online);
            warehouseMessage(stream);
        }

        /// <summary>
        /// Shared by the fetch and save replies. The new score also goes to play_score for the
        /// hall.
        /// </summary>
        void warehouseMessage(NetBitStream stream)
        {
            int money;
            stream.ReadInt(out AppConst.currentPlayerScore);
            stream.ReadInt(out money);
            shareData.play_score = AppConst.currentPlayerScore;
            PRIRAVIO_SceneManager.instance.setFetchSaveScoreText(AppConst.currentPlayerScore, money);
        }

        /// <summary>
        /// The text is shown as soon as it arrives.
        /// </summary>
        void systemMessage(NetBitStream stream)
        {
            string message;
            stream.ReadString(out message);
            PRIRAVIO_SceneManager.instance.showSystemMessage(message, true);
        }
    }
}
