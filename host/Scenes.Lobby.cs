// The lobby's scenes: boot (LoaderScene), login, register, selectGame, hallScene, loadProgress,
// exitGame; the MusicMngr and table prefabs of Resources.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The network object's prefab, that DonnotDel makes once and keeps across scenes.</summary>
    static GameObject netMessage;

    static partial void Lobby()
    {
        netMessage = Prefab("NetMessage", "NetMessage", typeof(ChatClient));
        Engine.AddScene("boot", () => Add("LoaderScene", typeof(LoaderScene)));
        Engine.AddScene("login", () =>
            Set(Add("login", typeof(getPublicId), typeof(DonnotDel), typeof(InitObject), typeof(login)).GetComponent<DonnotDel>(), "netGameObject", netMessage));
        Engine.AddScene("register", () =>
        {
            // The up- and down-score remarks are typed into inputs whose labels register reads.
            var register = Add("register", typeof(register)).GetComponent<register>();
            foreach (var remark in new[] { "warnUpScore", "warnDownScore" })
            {
                var label = Add("register/" + remark, typeof(UIInput), typeof(UILabel)).GetComponent<UILabel>();
                label.GetComponent<UIInput>().label = label;
                Set(register, remark, label);
            }
        });
        Engine.AddScene("selectGame", () => Add("selectGame", typeof(selectGame)));
        Engine.AddScene("hallScene", () =>
        {
            var hall = Add("hallScene", typeof(fishHall)).GetComponent<fishHall>();
            foreach (var (field, path) in new[] { ("corssSetObj", "corssSet"), ("corssSetObj2", "corssSet2"), ("corssSetObj_five", "corssSet_2") })
                Set(hall, field, Resources.Load("AllPrefab/hall/" + path));
            Add("Scroll View", typeof(UIScrollView));
            Add("Scroll View/All_corssSet", typeof(UIWrapContent)).tag = "All_corssSet";
        });
        Engine.AddScene("loadProgress", () => Size(Add("loadProgress", typeof(setProgressBack)).GetComponent<setProgressBack>(), "backLogo", 12));
        // The hall it opens needs the network object; a game not entered through login (the ATT's own hall) has none yet.
        Engine.AddScene("exitGame", () =>
            Set(Add("exitGame", typeof(exitGame), typeof(DonnotDel)).GetComponent<DonnotDel>(), "netGameObject", netMessage));

        Engine.AddResource("MusicMngr", () => Engine.Prefab(() =>
        {
            var music = Engine.Placeholder("MusicMngr", null);
            music.tag = "MusicMngr";
            Size(music.AddComponent<MusicMngr>(), "mGameBgMusicClip", 10);
            return music;
        }));
        foreach (var name in new[] { "corssSet", "corssSet2", "corssSet_2" })
            Engine.AddResource("AllPrefab/hall/" + name, () => Prefab(name, null, typeof(updateSeat)));
    }
}
