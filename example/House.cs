// The host's part, in place of the game's scene and its player: builds the house with the scripts
// on it, runs its frames through the stand-in engine and takes the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class House
{
    /// <summary>
    /// Each Step advances the world by this many seconds, so Wait(1) runs 50 frames and Wait(0.2)
    /// runs 10.
    /// </summary>
    public const float frameLength = 0.02f;
    public readonly GameObject player;
    public readonly Misc misc;
    private readonly GameObject cookingThing;
    private readonly GameObject jail;
    private readonly GameObject leaveScene;
    private readonly GameObject oralcut;
    private readonly TextMesh speech;
    /// <summary>
    /// Every camera made here, in the order made; Screen lists the enabled ones whose objects are
    /// active and not destroyed.
    /// </summary>
    private readonly List<Camera> cameras = new List<Camera>();
    /// <summary>
    /// The x that Step gives CookingThing while its animation plays. It is kept here rather than
    /// read back, so it holds its value across a Stop and carries on from there on the next Play.
    /// </summary>
    private float sweep;

    public House()
    {
        // Engine keeps one static world, so resetting it first gives each House, and so each test,
        // an empty object list and time 0. It must come before any Thing is made, because every
        // GameObject adds itself to that list when constructed.
        Engine.Reset();
        var at = new Vector3(0, 0, -10);
        player = Thing("player", at);
        player.tag = "Player";
        player.AddComponent<Collider>();
        misc = player.AddComponent<Misc>();
        player.AddComponent<ThirdPersonController>();
        player.AddComponent<AudioSource>();
        // The arms, the gun and the barrel are made as children of the player, directly or through
        // gunArm, so moving the player moves them with it.
        misc.arms = new[] { Thing("arm0", at, player).transform, Thing("arm1", at, player).transform };
        misc.foodArm = Thing("foodArm", at, player);
        misc.beerArm = Thing("beerArm", at, player);
        misc.gunArm = Thing("gunArm", at, player);
        var gun = Thing("gun", at, misc.gunArm).AddComponent<Gun>();
        gun.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "gunshot" };
        // The barrel points a little aside from the gun, so the bullet flies clear of the gun's ray.
        gun.barrel = Thing("barrel", at + new Vector3(1.2f, 0, 0), gun.gameObject).transform;
        gun.barrel.localEulerAngles = new Vector3(0, 10, 0);
        gun.barrel.gameObject.AddComponent<Light>().enabled = false;
        misc.foodArm.active = misc.beerArm.active = false;
        // Turns off the gun arm together with everything under it (gun and barrel) in one call;
        // the other two arms only have their own flag cleared.
        misc.gunArm.SetActiveRecursively(false);
        var bullet = Thing("bullet", at);
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Collider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        bullet.AddComponent<BulletCollisions>();
        gun.bullet = bullet.transform;
        gun.splat = Thing("splat", at);
        // Once out of the world, bullet and splat get no frames or touches and can't be found by
        // name. A copy made from either by Instantiate still joins the world, because every new
        // GameObject adds itself.
        Engine.objects.Remove(bullet);
        Engine.objects.Remove(gun.splat);
        // One jail object is shared by Misc, the gun and Screen, which reports the jail ending
        // once it is active.
        misc.jail = gun.jail = jail = Thing("jail", at);
        jail.active = false;

        // The zone is renamed so that "walk thegun" finds it by name; its tag stays Gun.
        misc.thegun = Zone("Gun", 45, 0);
        misc.thegun.name = "thegun";
        misc.thegun.active = false;
        Thing("gun prop", new Vector3(45, 0, 0)).tag = "GProp";
        misc.leaveScene = leaveScene = Thing("leaveScene", new Vector3(30, 0, 20));
        Thing("car", new Vector3(30, 0, 20), leaveScene).AddComponent<MoveFord>();
        // The car is a child of leaveScene, so this recursive call turns it off too until the
        // scene is turned back on.
        leaveScene.SetActiveRecursively(false);
        misc.oralcut = oralcut = Thing("oralcut", at);
        oralcut.active = false;
        misc.bedtrigger = Zone("Bed", 75, 0);
        misc.bedtrigger.name = "bedtrigger";
        misc.bedtrigger.active = false;

        misc.hungertext = Thing("hungertext", at).AddComponent<GUIText>();
        misc.status = Thing("status", at).AddComponent<GUIText>();
        misc.pointText = Thing("pointText", at).AddComponent<GUIText>();
        var icon = Thing("icon", at);
        icon.AddComponent<GUITexture>();
        icon.AddComponent<FadeIcon>();
        misc.cutSpeech = Thing("cutSpeech", at).AddComponent<TextMesh>();
        misc.cutHus = Thing("cutHus", at);
        misc.cutHus.AddComponent<Animation>();
        var cutsceneCamera = Thing("CutsceneCamera", new Vector3(60, 5, -5));
        cameras.Add(cutsceneCamera.AddComponent<Camera>());
        cutsceneCamera.AddComponent<av>();
        cutsceneCamera.AddComponent<BlurEffect>().enabled = false;
        misc.bathcam = View("bathcam");
        misc.clothescam = View("clothescam");
        misc.stovecam = View("stovecam");
        misc.dishcam = View("dishcam");
        misc.maincam = View("maincam");
        // The cutscene camera is in this list too, so this also turns it off; only maincam is
        // switched back on.
        cameras.ForEach(camera => camera.enabled = false);
        misc.maincam.enabled = true;
        misc.maincam.gameObject.AddComponent<Vignetting>().enabled = false;
        misc.maincam.gameObject.AddComponent<SmoothFollow>();
        misc.secondAud = Thing("secondAud", at).AddComponent<AudioSource>();
        misc.secondAud.clip = new AudioClip { name = "secondAud" };
        // The clips take these names in this order, and a played clip prints its name.
        var sounds = new[] { "flush", "bath", "unused", "dishes", "dishwasher", "stove", "clothes", "laundry" };
        misc.sounds = Array.ConvertAll(sounds, sound => new AudioClip { name = sound });
        misc.cloth = new GameObject[5];
        misc.cloth2 = new GameObject[5];
        // Five cloth and five cloth2 objects, all at one point, each with a renderer.
        for (int i = 0; i < 5; i++)
        {
            misc.cloth[i] = Thing("cloth", new Vector3(20, 1, 2));
            misc.cloth[i].AddComponent<Renderer>();
            misc.cloth2[i] = Thing("cloth2", new Vector3(20, 1, 2));
            misc.cloth2[i].AddComponent<Renderer>();
        }
        speech = Thing("Speech", new Vector3(65.5f, 2, -1.5f)).AddComponent<TextMesh>();
        cookingThing = Thing("CookingThing", new Vector3(0, 1, 15));
        cookingThing.AddComponent<Animation>();
        var plate = Thing("plate", new Vector3(50, 0, 0));
        plate.tag = "plate";
        // The Food zone is a child of the plate, so it moves wherever the plate is moved.
        Zone("Food", 50, 0).transform.parent = plate.transform;
        misc.plate2 = Thing("plate2", new Vector3(65.5f, 1, -1.5f));
        misc.beerProp = Thing("beerProp", new Vector3(65.5f, 1, -1.5f));
        misc.plate2.active = misc.beerProp.active = false;

        var zones = new[] { "Dishes", "Washer", "Fridge", "Stove", "Clothes", "Laundry", "Leave", "Toilet", "Bath" };
        // Zones stand 5 units apart along x: Dishes at 0, Washer at 5, up to Bath at 40. The
        // 2-unit zone box and the 1-unit player box overlap only within 1.5 units, so the player
        // touches at most one of these at a time.
        for (int i = 0; i < zones.Length; i++)
            Zone(zones[i], 5 * i, 0);
        Zone("Kill", 60, 0);
        // The husband stands where the Kill zone's yaw of 109 degrees points the gun.
        Zone("Husband", 65.5f, -1.5f);
        // DropFood shares its point with Husband, Speech, plate2 and beerProp.
        Zone("DropFood", 65.5f, -1.5f);
    }

    private static GameObject Thing(string name, Vector3 at, GameObject parent = null)
    {
        var thing = new GameObject(name);
        thing.transform.position = at;
        // The parent is set after the position, and setting a parent moves nothing, so the child
        // keeps the world position it was given.
        if (parent != null)
            thing.transform.parent = parent.transform;
        return thing;
    }

    private static GameObject Zone(string tag, float x, float z)
    {
        // The name is the lower-cased tag, for example "dishes" for Dishes, so Walk matches either
        // one.
        var zone = Thing(tag.ToLower(), new Vector3(x, 0, z));
        zone.tag = tag;
        zone.AddComponent<Collider>().size = new Vector3(2, 2, 2);
        return zone;
    }

    private Camera View(string name)
    {
        var camera = Thing(name, new Vector3(0, 5, -15)).AddComponent<Camera>();
        cameras.Add(camera);
        return camera;
    }

    /// <summary>Carries out one command; the answer, where there is one beside the screen.</summary>
    public string Command(string line)
    {
        // Splits at the first space only, so a name may hold spaces: "walk gun prop" gives the
        // name "gun prop".
        var words = line.Trim().Split(' ', 2);
        var name = words.Length > 1 ? words[1].Trim() : string.Empty;
        // Walk runs its own frame, so it returns before the single frame below.
        if (words[0] == "walk")
            return Walk(name);
        if (words[0] == "use")
            Step("Use", KeyCode.None);
        else if (words[0] == "key" && Enum.TryParse(name, out KeyCode key) && key != KeyCode.None)
            Step(null, key);
        else if (words[0] == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            Wait(seconds);
        else if (words[0] == "look")
            return Look(name);
        else
            return "commands: walk NAME, use, key F1, key F2, wait SECONDS, look NAME";
        // use, key and wait answer nothing, so Program prints only the screen after them.
        return null;
    }

    private string Walk(string name)
    {
        // The controller is what moves the player; Misc turns it off while the player is busy.
        var controller = player.GetComponent<ThirdPersonController>();
        // A missing or destroyed controller is treated like a disabled one.
        if (!controller || !controller.enabled)
            return "you can't walk now";
        // An active object with that name comes first, and only when there is none is one with
        // that tag sought. Inactive objects and objects removed from the world are never found.
        var target = GameObject.Find(name) ?? GameObject.FindWithTag(name);
        if (target == null)
            return "there is no " + name + " to walk to";
        // The player jumps straight to the target; the frame after it lets the trigger overlap
        // begin there.
        player.transform.position = target.transform.position;
        Step(null, KeyCode.None);
        return null;
    }

    private string Look(string name)
    {
        // Unlike Walk, this also lists inactive objects, but not those taken out of
        // Engine.objects.
        var found = Engine.objects.FindAll(thing => thing.name == name || thing.tag == name);
        if (found.Count == 0)
            return "there is no " + name;
        return string.Join(Environment.NewLine, found.ConvertAll(thing =>
        {
            var texture = thing.GetComponent<GUITexture>();
            return thing.name + " at " + thing.transform.position + (thing.active ? ", active" : ", inactive") + (texture ? ", alpha " + texture.color.a.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty);
        }));
    }

    public void Wait(float seconds)
    {
        // The frame count is rounded: 1.48 s gives 74 frames and 0.1 s gives 5, while a time under
        // half a frame gives none.
        for (int i = (int)Math.Round(seconds / frameLength); i > 0; i--)
            Step(null, KeyCode.None);
    }

    /// <summary>
    /// One frame. CookingThing's animation, the one that a job rests on: while it plays, its x sweeps
    /// from 0 to 1 each second and starts over; Stop freezes it.
    /// </summary>
    private void Step(string button, KeyCode key)
    {
        if (cookingThing.GetComponent<Animation>().isPlaying)
        {
            // The sweep advances before the engine's frame, so scripts see this frame's x; after
            // 25 playing frames it is about 0.5.
            sweep = (sweep + frameLength) % 1f;
            var position = cookingThing.transform.position;
            position.x = sweep;
            cookingThing.transform.position = position;
        }
        Engine.Frame(frameLength, button, key);
    }

    /// <summary>What the screen would show.</summary>
    public string Screen()
    {
        var shown = cameras.FindAll(camera => camera && camera.enabled && camera.gameObject.active).ConvertAll(camera => camera.gameObject.name);
        // When more than one ending is active, jail wins over leaveScene, and leaveScene over
        // oralcut.
        var ending = jail.active ? "jail" : leaveScene.active ? "leaveScene" : oralcut.active ? "oralcut" : null;
        return "status: " + misc.status.text + " | " + misc.hungertext.text + " | " + misc.pointText.text + " | Speech: " + speech.text + " | cutscene: " + misc.cutSpeech.text + " | camera: " + string.Join(", ", shown) + (ending == null ? string.Empty : " | ending: " + ending);
    }
}
