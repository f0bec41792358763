// The animal wheel game (Animal3d, Animal_UIRoot, AnimalManage and the wheel's lights): scene game_animal.
using UnityEngine;

public static partial class Scenes
{
    static partial void Animal()
    {
        Engine.AddScene("game_animal", () =>
        {
            var camera = Add("Main Camera", typeof(Camera), typeof(Animal3d));
            camera.tag = "MainCamera";
            var main = camera.GetComponent<Animal3d>();

            // 15 bet spots (12 animals, 庄/和/闲) with their multiplier, own and table labels; 4 chips.
            var ui = Add("UIRoot", typeof(Animal_UIRoot)).GetComponent<Animal_UIRoot>();
            foreach (var field in new[] { "multiLabel", "scoreLabel", "totalLabel" }) Size(ui, field, Animal_UIRoot.MAX_BET_POINT);
            Size(ui, "betIndexObj", 4);
            // Start hides the countdown's parent, so the label needs one of its own.
            Set(ui, "showEndTime", Add("UIRoot/EndTime/showEndTime", typeof(UILabel)).GetComponent<UILabel>());
            Set(main, "uiRoot", ui);

            Set(main, "animalManage", Add("Wheel", typeof(AnimalManage)).GetComponent<AnimalManage>());
            // The ring and the light strip recolour the renderers of their first 12 children.
            Set(main, "backColor", Add("BackColor", typeof(AnimalBackColor)).GetComponent<AnimalBackColor>());
            Add("BackLight", typeof(AnimalBackLight));
            for (int i = 0; i < 12; i++)
            {
                Add("BackColor/light" + i, typeof(MeshRenderer));
                Add("BackLight/light" + i, typeof(MeshRenderer));
            }
            Set(main, "luckScroll", Add("LuckScroll", typeof(Animal_scroll)).GetComponent<Animal_scroll>());
            Set(main, "zhxScroll", Add("ZhxScroll", typeof(Animal_scroll2)).GetComponent<Animal_scroll2>());
            var carrier = Add("WinColor", typeof(Animation), typeof(Animal_winColor));
            carrier.SetActive(false);
            Set(main, "winColor", carrier.GetComponent<Animal_winColor>());
            var same = Add("SameAnimal", typeof(All_sameAnimal));
            same.SetActive(false);
            Set(main, "sameAnimal", same.GetComponent<All_sameAnimal>());
            var caijin = Add("Caijin", typeof(All_single_caijin));
            caijin.SetActive(false);
            // The caijin digits are materials 2 to 6 of its number mesh.
            var digits = Add("Caijin/showNumber", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            digits.materials = new[] { new Material(), new Material(), new Material(), new Material(), new Material(), new Material(), new Material() };
            Set(caijin.GetComponent<All_single_caijin>(), "meshRend", digits);
            Set(main, "singleCaijin", caijin.GetComponent<All_single_caijin>());
            Set(main, "singleJp", Add("Jp", typeof(All_single_jp)).GetComponent<All_single_jp>());

            // Sounds: one background, a normal-win sound for each of the 12 animal spots, 6 big-win sounds.
            var music = Add("Music", typeof(Animal_music)).GetComponent<Animal_music>();
            Size(music, "mAnimal_back", 1);
            Size(music, "mAnimal_normal", 12);
            Size(music, "mWin_music", 6);
        });
    }
}
