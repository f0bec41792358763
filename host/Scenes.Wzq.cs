// Five-in-a-row against a player at the same table (WZQ_*): scene game_WZQ.
using UnityEngine;

public static partial class Scenes
{
    static partial void Wzq()
    {
        Engine.AddScene("game_WZQ", () =>
        {
            // WZQ_Sound plays music on the first AudioSource of its object and effects on the second.
            var root = Add("Root", typeof(AudioSource), typeof(AudioSource),
                typeof(WZQ_Root), typeof(WZQ_Data), typeof(WZQ_GmeAsset), typeof(WZQ_Sound), typeof(WZQ_Network));
            Add("Board", typeof(WZQ_ChessboardControl));
            Add("Button", typeof(WZQ_Button));
            Add("Hint", typeof(WZQ_Hint));
            var info = Add("Info", typeof(WZQ_Info)).GetComponent<WZQ_Info>();

            var ass = root.GetComponent<WZQ_GmeAsset>();
            // Each of the 225 cells (child y * 15 + x of Board/ChessGrid) takes the presses on it.
            Set(ass, "boradCollider", Prefab("BoradCollider", null, typeof(WZQ_BoradCollider)));
            Set(ass, "chessSprite", Prefab("Chess", null, typeof(UISprite)));

            // Notices, panels, marks and countdowns the scene starts with hidden.
            foreach (var path in new[]
            {
                "Board/ChessHalo", "Button/DisableBet", "Button/IsPeace", "Button/IsGiveLow", "Button/RivalPeace",
                "Button/RivalDisagreePeace", "Button/LackScore", "Hint/HintLabel", "Hint/HintButton", "Hint/WinHint",
                "Hint/LowHint", "Hint/PeaceHint", "Hint/WaitReady", "Hint/WaitMate", "Hint/StartPlayGame", "Hint/Explain",
                "Info/MyReadyDownTime", "Info/MyPlayDownTime", "Info/RivalPlayDownTime", "Info/RivalReady", "Info/MyReady",
            })
            {
                int cut = path.IndexOf('/');
                Engine.Placeholder(path.Substring(cut + 1), Engine.Find(path.Substring(0, cut)).transform).SetActive(false);
            }
            Set(info, "rivalReady", Engine.Find("Info/RivalReady").GetComponent<UISprite>());
        });
    }
}
