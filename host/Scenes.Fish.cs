// The fish games' scenes, game_fishfrog and game_fishHappy: the control panel (fishMainUI on the
// UIROOT object), the table (fishMain on the main camera, six seats), chat and the volume panel.
using UnityEngine;
using UnityNetwork;

public static partial class Scenes
{
    static partial void Fish()
    {
        foreach (var scene in new[] { playShareData.FISH_GAME_FROG, playShareData.FISH_GAME_HAPPY })
            Engine.AddScene(scene, () =>
            {
                var root = Add("UI Root", typeof(fishMainUI));
                root.tag = "UIROOT";
                var ui = root.GetComponent<fishMainUI>();
                Set(ui, "go_getScore", Add("UI Root/getScore"));
                Set(ui, "value_coin", Add("UI Root/getScore/value_coin", typeof(UILabel)).GetComponent<UILabel>());
                Set(ui, "value_score", Add("UI Root/getScore/value_score", typeof(UILabel)).GetComponent<UILabel>());
                Set(ui, "showNetMessage", Add("UI Root/chatPlane/netMessage", typeof(UILabel)).GetComponent<UILabel>());

                // Chat: the input's label is the line button_chat sends; the filter sits on "GameObject".
                var chat = Add("UI Root/button_chat", typeof(button_chat)).GetComponent<button_chat>();
                Set(ui, "button_chats", chat);
                Set(chat, "chatPlane", Engine.Find("UI Root/chatPlane"));
                Set(chat, "textList", Add("UI Root/chatPlane/textList", typeof(UITextList)).GetComponent<UITextList>());
                var say = Add("UI Root/chatPlane/input/Label", typeof(UILabel)).GetComponent<UILabel>();
                Add("UI Root/chatPlane/input", typeof(UIInput)).GetComponent<UIInput>().label = say;
                Set(chat, "playSayMessage", say);
                Add("GameObject", typeof(FilterWord));

                // The volume panel's sliders call Update_music and Update_voice when they move.
                var voice = Add("UI Root/voiceMngr", typeof(voiceMngr)).GetComponent<voiceMngr>();
                Set(voice, "setPlaneObj", Add("UI Root/voiceMngr/setPlane"));
                var music = Add("UI Root/voiceMngr/setPlane/music_Slider", typeof(UISlider)).GetComponent<UISlider>();
                var effect = Add("UI Root/voiceMngr/setPlane/voice_Slider", typeof(UISlider)).GetComponent<UISlider>();
                Set(voice, "music_Slider", music);
                Set(voice, "voice_Slider", effect);
                EventDelegate.Add(music.onChange, voice.Update_music);
                EventDelegate.Add(effect.onChange, voice.Update_voice);

                var camera = Add("Main Camera", typeof(Camera), typeof(fishMain));
                camera.tag = "MainCamera";
                Size(camera.GetComponent<fishMain>(), "tPlay", 6);
            });
    }
}
