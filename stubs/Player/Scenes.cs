// Stand-in for the Unity player's scene files: what each scene of the build holds (objects, the
// real scripts on them, inspector fields and blank prefabs), built when the scene loads.
using System;
using UnityEngine;

public static class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("map0", () => Scene<map0gui>("map0", false));
        Engine.RegisterScene("preload", () => Scene<preload>("preload", false));
        Engine.RegisterScene("map1", () => Scene<map1gui>("map1", false).map1Skin = Skin("map1Skin"));
        Engine.RegisterScene("map2", () =>
        {
            map2gui m = Scene<map2gui>("map2", true);
            m.map2Skin = Skin("map2Skin");
            m.effectcam = new GameObject("effectcam").AddComponent<Camera>();
        });
        Engine.RegisterScene("map3", BuildMap3);
        Engine.RegisterScene("map4", () => Scene<map4gui>("map4", true));
        Engine.RegisterScene("map5", () => Scene<map5gui>("map5", true));
        Engine.RegisterScene("mapfight", BuildMapFight);
    }

    // What every scene holds: one object with test and gamedata (both keep their state in static
    // fields, so each scene has its own pair as the game never calls DontDestroyOnLoad), the
    // scene's own script and, after log-in, Billing (it serves the overlays' buy menu); the main
    // camera; and the sound and music sources gamedata.InitAudio looks up by name.
    static T Scene<T>(string name, bool billing) where T : MonoBehaviour
    {
        GameObject main = new GameObject(name);
        main.AddComponent<test>();
        main.AddComponent<gamedata>();
        main.AddComponent<PreserveMessenger>();
        if (billing) main.AddComponent<Billing>();
        T script = main.AddComponent<T>();
        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        new GameObject("soundobj").AddComponent<AudioSource>();
        new GameObject("musicobj").AddComponent<AudioSource>().loop = true;
        return script;
    }

    static GUISkin Skin(string name) { return (GUISkin)Resources.Load(name, typeof(GUISkin)); }

    static GameObject Prefab(string name, Vector3 position, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.position = position;
        return Engine.MakePrefab(go);
    }

    // map3, channel 1: the fruit machine with the money tool and the warship battle layer.
    static void BuildMap3()
    {
        FruitMain fruit = Scene<FruitMain>("map3", true);
        fruit.gameObject.AddComponent<MoneyTool>();
        fruit.map3Skin = Skin("map3Skin");
        fruit.bgimage = (Texture2D)Resources.Load("bgimage", typeof(Texture2D));
        fruit.effectcam = new GameObject("effectcam").AddComponent<Camera>();
        // The jackpot / ship-down effect: on creation it throws out a shrinking fragment.
        GameObject fragment = Prefab("fragment", Vector3.zero, typeof(Rigidbody), typeof(SFE_fragmentController));
        GameObject effect0 = Prefab("effect0", Vector3.zero, typeof(SFE_prefabCloner), typeof(SFE_rotateThis));
        effect0.GetComponent<SFE_prefabCloner>().createThis = fragment;
        fruit.effect0 = effect0;

        SFE_effectCaster caster = new GameObject("effectcaster").AddComponent<SFE_effectCaster>();
        GameObject marker = new GameObject("moveThis");
        marker.AddComponent<SFE_rotateThis>();
        caster.moveThis = marker;
        caster.spaceShip = Ship("SPACESHIP1", new Vector3(0, -4, 0));
        // Enemy ships (ids 1..5 are drawn; six prefabs as the array holds), named SPACESHIP2...
        // as SFE_spaceshipScript tells enemies by that name.
        for (int i = 0; i < caster.enemyspaceShip.Length; i++)
            caster.enemyspaceShip[i] = Engine.MakePrefab(Ship("SPACESHIP2_" + (i + 1), new Vector3(0, 4, 0)));
        // Bullets: the player's shots use ids 0..9 (the line's symbol, 9 for a mixed 7/8 line) and
        // 16..18 (lobby), enemy shots 9..14.
        // Weapon 12, the one enemy weapon fired singly, is the healing tractor beam.
        GameObject[] weapons = new GameObject[19];
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i] = Prefab(i == 12 ? "TractorBeam" : "bullet" + i, Vector3.zero,
                typeof(Rigidbody), typeof(SphereCollider), typeof(SFE_BulletController));
            weapons[i].GetComponent<SphereCollider>().isTrigger = true;
        }
        caster.fruiticonweapon = weapons;
        caster.createThis = weapons;
        caster.createThis2 = weapons;
    }

    static GameObject Ship(string name, Vector3 position)
    {
        GameObject ship = new GameObject(name);
        ship.transform.position = position;
        // The hull spans the own ship's volley (x-2, x, x+2), so all three shots of it land.
        ship.AddComponent<SphereCollider>().radius = 2.5f;
        ship.AddComponent<SFE_spaceshipScript>().selfobj = ship;
        return ship;
    }

    // The fight map (no scene loader names it): MapFight shows each fight object with a copy of
    // the prefab for its type; each prefab's touchmove drives itself.
    static void BuildMapFight()
    {
        MapFight fight = Scene<MapFight>("mapfight", true);
        Transform cam = GameObject.Find("Camera").transform;
        cam.position = new Vector3(0, fight.cameraHigh, 0);
        cam.rotation = Quaternion.Euler(90, 0, 0);
        string[] types = { "player", "bullet", "monster", "treasure", "crystal", "soldier", "tower", "base", "tower2", "cannoncar" };
        for (int i = 0; i < fight.emptytypeobj.Length; i++)
        {
            GameObject o = new GameObject("emptytypeobj_" + types[i]);
            o.AddComponent<touchmove>().controlobj = o;
            fight.emptytypeobj[i] = Engine.MakePrefab(o);
        }
    }
}
