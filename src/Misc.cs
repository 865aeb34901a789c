/*
 * Runs the player character in a house scene: entering trigger volumes sets flags for the chore in
 * reach, and Update starts the matching coroutine when Use is pressed. Chore coroutines set busy,
 * which makes Update disable ThirdPersonController, and they swing the arm transforms, swap
 * cameras and add points divided by pissedoff. A coroutine started in Start lowers hunger every
 * 2.5 seconds while plate2 is hidden. Update clamps hunger, fires a cutscene at 75, 50 and 25, and
 * at 0 eatHunger hands over to an endless punishment loop. The leave, bed and jail paths each turn
 * off or destroy the main camera and destroy this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Misc : MonoBehaviour
{
    /// <summary>
    /// Chores set the z angle of arms[0] and arms[1] back and forth between 30 and 60. arms[1] is
    /// hidden while the gun, food or beer arm is shown, and the DropFood checks rely on that.
    /// </summary>
    public Transform[] arms;
    public GameObject gunArm;
    public GameObject foodArm;
    public GameObject plate2;
    public GUIText hungertext;
    public GameObject cutHus;
    public GUIText status;
    public TextMesh cutSpeech;
    public GUIText pointText;
    public GameObject beerArm;
    public GameObject beerProp;
    public GameObject[] cloth;
    public GameObject[] cloth2;
    public GameObject oralcut;
    public GameObject thegun;
    public AudioClip[] sounds;
    public Camera bathcam;
    public Camera clothescam;
    public Camera stovecam;
    public Camera dishcam;
    public Camera maincam;
    public AudioSource secondAud;
    public GameObject jail;
    private bool bath;
    private bool toilet;
    private bool bed;
    /// <summary>
    /// Divisor for every chore reward. It is 1 until alwaysHunger sets it to 2, which halves later
    /// chore points: bathe gives 100, then 50. Meal and beer points are not divided.
    /// </summary>
    private float pissedoff = 1f;
    private bool clothes;
    private float points;
    private int hunger = 100;
    private int hungerCeiling = 100;
    private bool lo = true;
    /// <summary>
    /// Set by the cooking minigame and read by dropFood to pick the reply. It stays at 1 until Use
    /// is first pressed during cooking.
    /// </summary>
    private int grade = 1;
    private GameObject cookthing;
    /// <summary>
    /// Cleared only inside cooking's loop. While it is false, Update turns a Use press into a
    /// grade.
    /// </summary>
    private bool gradeLocked = true;
    private GameObject plate;
    private bool gun;
    /// <summary>
    /// Gates most chores and trigger prompts. grabFood, grabBeer and grabGun set it false, and only
    /// dropFood and dropBeer set it back to true.
    /// </summary>
    private bool canlove = true;
    private bool stove;
    private bool dishes;
    /// <summary>
    /// Update reads this every frame to switch player movement off or on, so a coroutine that sets
    /// it freezes the player until it clears it.
    /// </summary>
    private bool busy;
    private bool dishw;
    private bool beer;
    private bool laundry;
    /// <summary>
    /// Nothing here changes it, but it must be true for the bed trigger and for bedtrigger to
    /// activate.
    /// </summary>
    private bool sendlove = true;
    private GameObject speech2;
    private bool leaving;
    /// <summary>
    /// Set by the Kill trigger. While it is true, doHungercut does nothing and alwaysHunger only
    /// waits.
    /// </summary>
    public bool canShoot;
    public GameObject leaveScene;
    public GameObject bedtrigger;

    public virtual void Start()
    {
        speech2 = GameObject.Find("Speech");
        // The plate is found by tag and hidden until a cooking round finishes.
        plate = GameObject.FindWithTag("plate");
        plate.SetActiveRecursively(false);
        cookthing = GameObject.Find("CookingThing");
        // Looping lets the indicator keep cycling until a Use press stops it during cooking.
        cookthing.transform.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        // Started once, so only one hunger countdown runs for the scene.
        StartCoroutine_Auto(eatHunger());
    }

    public virtual void Update()
    {
        // Activating the jail object ends this controller: the main camera and this object are
        // both destroyed.
        if (jail.active)
        {
            maincam.gameObject.active = false;
            UnityEngine.Object.Destroy(maincam.gameObject);
            UnityEngine.Object.Destroy(gameObject);
        }
        // Each Use branch reads a flag that OnTriggerEnter set. If several flags are set, one
        // press can start several coroutines in the same frame.
        if (Input.GetButtonDown("Use") && dishes && canlove)
            StartCoroutine_Auto(doDishes());
        if (Input.GetButtonDown("Use") && dishw && canlove)
            StartCoroutine_Auto(dishWasher());
        // Grabbing the gun does not require canlove, but neither the food arm nor the beer arm may
        // be showing.
        if (Input.GetButtonDown("Use") && gun && !foodArm.active && !beerArm.active)
            StartCoroutine_Auto(grabGun());
        if (Input.GetButtonDown("Use") && stove && canlove)
            StartCoroutine_Auto(cooking());
        if (Input.GetButtonDown("Use") && beer && canlove)
            StartCoroutine_Auto(grabBeer());
        if (Input.GetButtonDown("Use") && clothes && canlove)
            StartCoroutine_Auto(doClothes());
        if (Input.GetButtonDown("Use") && laundry && canlove)
            StartCoroutine_Auto(doLaundry());
        if (Input.GetButtonDown("Use") && toilet && canlove)
            StartCoroutine_Auto(flush());
        if (Input.GetButtonDown("Use") && bath && canlove)
            StartCoroutine_Auto(bathe());
        // Leaving hands the scene to leaveScene and destroys this object, so nothing after this
        // frame runs here.
        if (Input.GetButtonDown("Use") && leaving)
        {
            maincam.gameObject.active = false;
            leaveScene.SetActiveRecursively(true);
            UnityEngine.Object.Destroy(gameObject);
        }
        // hungerCeiling caps hunger, so food and drink can never lift the meter back above
        // the last threshold that was crossed. It starts at 100; each outburst drops it by one
        // below the threshold.
        hunger = Mathf.Clamp(hunger, 0, hungerCeiling);
        hungertext.text = String.Concat(String.Concat("Hunger: ", hunger), "%");
        // Each threshold fires only once. Setting both hunger and hungerCeiling one below it means the
        // equality can't match again. Meals can't raise hunger back to it either, because the
        // clamp above holds it under hungerCeiling.
        if (hunger == 75)
        {
            hungerCeiling = 74;
            hunger = 74;
            StartCoroutine_Auto(doHungercut());
        }
        if (hunger == 50)
        {
            hungerCeiling = 49;
            hunger = 49;
            StartCoroutine_Auto(doHungercut());
        }
        if (hunger == 25)
        {
            hungerCeiling = 24;
            hunger = 24;
            StartCoroutine_Auto(doHungercut());
        }
        // Once hunger reaches 0, hungerCeiling is pinned to 0, so the clamp keeps hunger at 0 for the rest
        // of the scene and eating no longer helps.
        if (hunger == 0)
        {
            hungertext.text = string.Empty;
            hungerCeiling = 0;
        }
        // gradeLocked is false only during the cooking loop. Pressing Use then freezes the looping
        // CookingThing animation, and its x position becomes the meal's grade. For example, x =
        // 0.5 gives round(0.5 * 100 / 10) = 5, which is the "not bad" reply in dropFood.
        if (!gradeLocked && Input.GetButtonDown("Use"))
        {
            cookthing.transform.GetComponent<Animation>().Stop();
            // The x position is scaled to an integer. For example, x = 0.83 gives round(8.3) = 8.
            // A checked cast throws if the value falls outside the int range.
            grade = checked((int)Mathf.Round(cookthing.gameObject.transform.position.x * 100 / 10));
        }
        // Movement is switched every frame from busy, so any other code that disables the
        // controller is overridden on the next frame unless busy is set.
        if (busy)
            transform.GetComponent<ThirdPersonController>().enabled = false;
        else
            transform.GetComponent<ThirdPersonController>().enabled = true;
        pointText.text = String.Concat("Points: ", points);
        // The bed path works like leaving: it shows oralcut and destroys this object.
        if (Input.GetButtonDown("Use") && bed)
        {
            maincam.gameObject.active = false;
            oralcut.SetActiveRecursively(true);
            UnityEngine.Object.Destroy(gameObject);
        }
        // The gun appears only once hunger has reached zero.
        if (hunger <= 0)
            thegun.SetActiveRecursively(true);
        // F1 and F2 are direct keys that lower hunger by 10 and add 100 points.
        if (Input.GetKeyDown(KeyCode.F1))
            hunger -= 10;
        if (Input.GetKeyDown(KeyCode.F2))
            points += 100f;
        // The bed trigger becomes active at 1000 points only while hunger is above zero. Once
        // hunger is pinned at 0 it can't appear through this branch.
        if (points >= 1000 && sendlove && hunger > 0 && !bedtrigger.active)
            bedtrigger.active = true;
    }

    /// <summary>
    /// Each tag sets one flag and a prompt. Most need free hands (foodArm hidden) and canlove.
    /// Flags stay set until OnTriggerExit, and several can be set together if volumes overlap.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Dishes" && !foodArm.active && canlove)
        {
            dishes = true;
            status.text = "[do dishes]";
        }
        if (other.gameObject.tag == "Washer" && !foodArm.active && canlove)
        {
            dishw = true;
            status.text = "[turn dishwasher on]";
        }
        if (other.gameObject.tag == "Gun" && !foodArm.active && canlove)
        {
            gun = true;
            status.text = "[grab gun]";
        }
        if (other.gameObject.tag == "Fridge" && !foodArm.active && canlove)
        {
            beer = true;
            status.text = "[get beer]";
        }
        if (other.gameObject.tag == "Stove" && !foodArm.active && canlove)
        {
            stove = true;
            status.text = "[cook]";
        }
        if (other.gameObject.tag == "Clothes" && !foodArm.active && canlove)
        {
            clothes = true;
            status.text = "[fold clothes]";
        }
        if (other.gameObject.tag == "Laundry" && !foodArm.active && canlove)
        {
            laundry = true;
            status.text = "[do laundry]";
        }
        if (other.gameObject.tag == "Leave")
        {
            leaving = true;
            status.text = "[leave husband for good]";
        }
        if (other.gameObject.tag == "Toilet" && canlove && !foodArm.active)
        {
            toilet = true;
            status.text = "[flush toilet]";
        }
        if (other.gameObject.tag == "Bath" && canlove && !foodArm.active)
        {
            bath = true;
            status.text = "[take a bubble bath]";
        }
        // Needs the gun arm. It freezes movement through busy and turns the player to a fixed yaw
        // of 109 degrees. Leaving the trigger does not clear busy.
        if (other.gameObject.tag == "Kill" && gunArm.active)
        {
            canShoot = true;
            busy = true;
            Vector3 d = transform.localEulerAngles;
            d.y = 109;
            transform.localEulerAngles = d;
            status.text = "[kill him]";
        }
        // Food is picked up on contact, with no Use press.
        if (other.gameObject.tag == "Food")
            StartCoroutine_Auto(grabFood());
        // Delivery needs arms[1] hidden and no gun. Whichever of foodArm or beerArm is showing
        // picks dropFood or dropBeer.
        if (other.gameObject.tag == "DropFood" && !arms[1].gameObject.active && !gunArm.active && foodArm.active)
            StartCoroutine_Auto(dropFood());
        if (other.gameObject.tag == "DropFood" && !arms[1].gameObject.active && !gunArm.active && beerArm.active)
            StartCoroutine_Auto(dropBeer());
        if (other.gameObject.tag == "Husband" && canlove)
            status.text = "[kiss]";
        // The bed prompt has the same points, sendlove and hunger conditions as bedtrigger's
        // activation in Update.
        if (other.gameObject.tag == "Bed" && points >= 1000 && sendlove && hunger > 0)
        {
            status.text = "[ask husband for a favor]";
            bed = true;
        }
    }

    /// <summary>
    /// It takes no collider, so leaving any volume clears every flag, even one set by another
    /// volume the player is still inside. busy is left unchanged.
    /// </summary>
    public virtual void OnTriggerExit()
    {
        dishes = false;
        dishw = false;
        gun = false;
        stove = false;
        bath = false;
        beer = false;
        clothes = false;
        laundry = false;
        leaving = false;
        bed = false;
        toilet = false;
        canShoot = false;
        status.text = string.Empty;
    }

    /// <summary>
    /// The player turns to yaw 180 and the view switches to dishcam. Five cycles of two half-second
    /// arm poses take five seconds, then the camera is restored and 30 / pissedoff points are added
    /// (30, or 15 once pissedoff is 2).
    /// </summary>
    public virtual IEnumerator doDishes()
    {
        int i = 0;
        status.text = string.Empty;
        busy = true;
        dishes = false;
        int gb;
        // The chained extra locals only receive copies of the same value. The effective step is
        // the assignment to localEulerAngles, since a Vector3 must be written back whole.
        int a = gb = 180;
        Vector3 gc;
        Vector3 d = gc = transform.localEulerAngles;
        float gd;
        d.y = gd = a;
        Vector3 ge;
        transform.localEulerAngles = ge = d;
        audio.PlayOneShot(sounds[3]);
        dishcam.enabled = true;
        maincam.enabled = false;
        while (i < 5)
        {
            i = checked(i + 1);
            int gf;
            int x = gf = 30;
            Vector3 gg;
            Vector3 y = gg = arms[0].localEulerAngles;
            float gh;
            y.z = gh = x;
            Vector3 gi;
            arms[0].localEulerAngles = gi = y;
            int gj;
            int z = gj = 60;
            Vector3 gk;
            Vector3 @as = gk = arms[1].localEulerAngles;
            float gl;
            @as.z = gl = z;
            Vector3 gm;
            arms[1].localEulerAngles = gm = @as;
            yield return new WaitForSeconds(0.5f);
            int gn;
            int by = gn = 60;
            Vector3 go;
            Vector3 @do = go = arms[0].localEulerAngles;
            float gp;
            @do.z = gp = by;
            Vector3 gq;
            arms[0].localEulerAngles = gq = @do;
            int gr;
            int dp = gr = 30;
            Vector3 gs;
            Vector3 ga = gs = arms[1].localEulerAngles;
            float gt;
            ga.z = gt = dp;
            Vector3 gu;
            arms[1].localEulerAngles = gu = ga;
            yield return new WaitForSeconds(0.5f);
        }
        dishcam.enabled = false;
        maincam.enabled = true;
        i = 0;
        busy = false;
        // The reward is a float division, so with pissedoff 2 a reward of 2 adds 1 and a reward of
        // 12 adds 6.
        points += 30 / pissedoff;
    }

    /// <summary>
    /// One arm raise and a 0.6 second wait, worth 2 / pissedoff points. The arm is left at 60
    /// degrees.
    /// </summary>
    public virtual IEnumerator dishWasher()
    {
        busy = true;
        status.text = string.Empty;
        audio.PlayOneShot(sounds[4]);
        int x;
        int a = x = 60;
        Vector3 y;
        Vector3 d = y = arms[1].localEulerAngles;
        float z;
        d.z = z = a;
        Vector3 @as;
        arms[1].localEulerAngles = @as = d;
        yield return new WaitForSeconds(0.6f);
        busy = false;
        points += 2 / pissedoff;
    }

    /// <summary>
    /// Same pattern as dishWasher with a different sound. Like dishWasher, it does not clear its
    /// own flag.
    /// </summary>
    public virtual IEnumerator flush()
    {
        audio.PlayOneShot(sounds[0]);
        busy = true;
        status.text = string.Empty;
        int x;
        int a = x = 60;
        Vector3 y;
        Vector3 d = y = arms[1].localEulerAngles;
        float z;
        d.z = z = a;
        Vector3 @as;
        arms[1].localEulerAngles = @as = d;
        yield return new WaitForSeconds(0.6f);
        busy = false;
        points += 2 / pissedoff;
    }

    /// <summary>
    /// canlove is set false here and nothing on this path sets it back, so kissing and
    /// canlove-gated chores stay off after the gun is taken.
    /// </summary>
    public virtual IEnumerator grabGun()
    {
        busy = true;
        status.text = string.Empty;
        canlove = false;
        // The component is looked up by type and its property is set through the Boo runtime
        // rather than by a typed call.
        RuntimeServices.SetProperty(maincam.gameObject.transform.GetComponent(typeof(Vignetting)), "enabled", true);
        int x;
        int a = x = 60;
        Vector3 y;
        Vector3 d = y = arms[1].localEulerAngles;
        float z;
        d.z = z = a;
        Vector3 @as;
        arms[1].localEulerAngles = @as = d;
        yield return new WaitForSeconds(0.3f);
        busy = false;
        // Both the gun trigger and its prop are destroyed, so the gun can be taken only once.
        UnityEngine.Object.Destroy(GameObject.FindWithTag("Gun"));
        UnityEngine.Object.Destroy(GameObject.FindWithTag("GProp"));
        gun = false;
        arms[1].gameObject.SetActiveRecursively(false);
        gunArm.SetActiveRecursively(true);
        // The follow camera is pulled in to distance 2 and height 0.5 for the armed view.
        RuntimeServices.SetProperty(maincam.gameObject.transform.GetComponent(typeof(SmoothFollow)), "distance", 2);
        RuntimeServices.SetProperty(maincam.gameObject.transform.GetComponent(typeof(SmoothFollow)), "height", 0.5f);
    }

    /// <summary>
    /// gradeLocked is cleared after the first half-beat, and from then until the loop ends Use can stop
    /// the indicator and set grade. If it is never pressed, grade keeps its last value, starting at 1.
    /// </summary>
    public virtual IEnumerator cooking()
    {
        int i = 0;
        cookthing.transform.GetComponent<Animation>().Play();
        status.text = string.Empty;
        audio.PlayOneShot(sounds[5]);
        busy = true;
        stove = false;
        int gb;
        int a = gb = 270;
        Vector3 gc;
        Vector3 d = gc = transform.localEulerAngles;
        float gd;
        d.y = gd = a;
        Vector3 ge;
        transform.localEulerAngles = ge = d;
        stovecam.enabled = true;
        maincam.enabled = false;
        // Ten half-second waits make a five-second window. The grade can be set any time after the
        // first wait.
        while (i < 5)
        {
            i = checked(i + 1);
            int gf;
            int x = gf = 30;
            Vector3 gg;
            Vector3 y = gg = arms[0].localEulerAngles;
            float gh;
            y.z = gh = x;
            Vector3 gi;
            arms[0].localEulerAngles = gi = y;
            int gj;
            int z = gj = 60;
            Vector3 gk;
            Vector3 @as = gk = arms[1].localEulerAngles;
            float gl;
            @as.z = gl = z;
            Vector3 gm;
            arms[1].localEulerAngles = gm = @as;
            yield return new WaitForSeconds(0.5f);
            // This runs on every loop pass, but it matters only the first time.
            gradeLocked = false;
            int gn;
            int by = gn = 60;
            Vector3 go;
            Vector3 @do = go = arms[0].localEulerAngles;
            float gp;
            @do.z = gp = by;
            Vector3 gq;
            arms[0].localEulerAngles = gq = @do;
            int gr;
            int dp = gr = 30;
            Vector3 gs;
            Vector3 ga = gs = arms[1].localEulerAngles;
            float gt;
            ga.z = gt = dp;
            Vector3 gu;
            arms[1].localEulerAngles = gu = ga;
            yield return new WaitForSeconds(0.5f);
        }
        // gradeLocked is restored before the plate is shown, so a later Use press no longer changes the
        // grade.
        gradeLocked = true;
        stovecam.enabled = false;
        maincam.enabled = true;
        i = 0;
        busy = false;
        // Worth 20 / pissedoff points. Revealing the plate that Start hid is the last step.
        points += 20 / pissedoff;
        plate.SetActiveRecursively(true);
    }

    /// <summary>
    /// The bath has the longest wait (six seconds on bathcam) and the largest reward, 100 /
    /// pissedoff.
    /// </summary>
    public virtual IEnumerator bathe()
    {
        audio.PlayOneShot(sounds[1]);
        status.text = string.Empty;
        busy = true;
        bath = false;
        bathcam.enabled = true;
        maincam.enabled = false;
        yield return new WaitForSeconds(6);
        bathcam.enabled = false;
        maincam.enabled = true;
        busy = false;
        points += 100 / pissedoff;
    }

    /// <summary>
    /// Same five-cycle arm motion as doDishes, facing yaw 0.
    /// </summary>
    public virtual IEnumerator doClothes()
    {
        int i = 0;
        status.text = string.Empty;
        busy = true;
        clothes = false;
        audio.PlayOneShot(sounds[6]);
        int gb;
        int a = gb = 0;
        Vector3 gc;
        Vector3 d = gc = transform.localEulerAngles;
        float gd;
        d.y = gd = a;
        Vector3 ge;
        transform.localEulerAngles = ge = d;
        clothescam.enabled = true;
        maincam.enabled = false;
        while (i < 5)
        {
            // Each pass toggles cloth[i] and cloth2[i] and gives each a random colour, so both
            // arrays need at least five elements.
            cloth[i].active = !cloth[i].active;
            cloth[i].transform.renderer.material.color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
            cloth2[i].transform.renderer.material.color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
            cloth2[i].active = !cloth2[i].active;
            i = checked(i + 1);
            int gf;
            int x = gf = 30;
            Vector3 gg;
            Vector3 y = gg = arms[0].localEulerAngles;
            float gh;
            y.z = gh = x;
            Vector3 gi;
            arms[0].localEulerAngles = gi = y;
            int gj;
            int z = gj = 60;
            Vector3 gk;
            Vector3 @as = gk = arms[1].localEulerAngles;
            float gl;
            @as.z = gl = z;
            Vector3 gm;
            arms[1].localEulerAngles = gm = @as;
            yield return new WaitForSeconds(0.5f);
            int gn;
            int by = gn = 60;
            Vector3 go;
            Vector3 @do = go = arms[0].localEulerAngles;
            float gp;
            @do.z = gp = by;
            Vector3 gq;
            arms[0].localEulerAngles = gq = @do;
            int gr;
            int dp = gr = 30;
            Vector3 gs;
            Vector3 ga = gs = arms[1].localEulerAngles;
            float gt;
            ga.z = gt = dp;
            Vector3 gu;
            arms[1].localEulerAngles = gu = ga;
            yield return new WaitForSeconds(0.5f);
        }
        clothescam.enabled = false;
        maincam.enabled = true;
        i = 0;
        busy = false;
        // Worth 50 / pissedoff points.
        points += 50 / pissedoff;
    }

    /// <summary>
    /// After 0.1 seconds the plate is hidden and arms[1] is swapped for foodArm. canlove stays
    /// false until dropFood.
    /// </summary>
    public virtual IEnumerator grabFood()
    {
        busy = true;
        canlove = false;
        int x;
        int a = x = 60;
        Vector3 y;
        Vector3 d = y = arms[1].localEulerAngles;
        float z;
        d.z = z = a;
        Vector3 @as;
        arms[1].localEulerAngles = @as = d;
        yield return new WaitForSeconds(0.1f);
        busy = false;
        plate.SetActiveRecursively(false);
        arms[1].gameObject.SetActiveRecursively(false);
        foodArm.SetActiveRecursively(true);
    }

    /// <summary>
    /// Same as grabFood but shows beerArm. It also hides the plate.
    /// </summary>
    public virtual IEnumerator grabBeer()
    {
        busy = true;
        canlove = false;
        int x;
        int a = x = 60;
        Vector3 y;
        Vector3 d = y = arms[1].localEulerAngles;
        float z;
        d.z = z = a;
        Vector3 @as;
        arms[1].localEulerAngles = @as = d;
        yield return new WaitForSeconds(0.1f);
        busy = false;
        plate.SetActiveRecursively(false);
        arms[1].gameObject.SetActiveRecursively(false);
        beerArm.SetActiveRecursively(true);
        status.text = string.Empty;
    }

    /// <summary>
    /// laundry is cleared only after the wait, so the flag stays set while the coroutine runs.
    /// </summary>
    public virtual IEnumerator doLaundry()
    {
        busy = true;
        audio.PlayOneShot(sounds[7]);
        status.text = string.Empty;
        int x;
        int a = x = 60;
        Vector3 y;
        Vector3 d = y = arms[1].localEulerAngles;
        float z;
        d.z = z = a;
        Vector3 @as;
        arms[1].localEulerAngles = @as = d;
        yield return new WaitForSeconds(0.6f);
        busy = false;
        // Worth 12 / pissedoff points.
        points += 12 / pissedoff;
        laundry = false;
    }

    /// <summary>
    /// The reply depends on grade. Grades 2, 9 and above, and 0 or below, keep "om nom nom". Only grade
    /// 5 earns the extra 10 points, added to the usual 10.
    /// </summary>
    public virtual IEnumerator dropFood()
    {
        // This first reply stays up for seven seconds before the grade-based reply replaces it.
        string d = "om nom nom";
        busy = true;
        // Free hands are restored before the wait, so chores gated on canlove are available again
        // right away.
        canlove = true;
        yield return new WaitForSeconds(0.1f);
        busy = false;
        // While plate2 is active, eatHunger skips its decrement, so hunger pauses for about seven
        // seconds.
        plate2.SetActiveRecursively(true);
        arms[1].gameObject.SetActiveRecursively(true);
        foodArm.SetActiveRecursively(false);
        GameObject speech = GameObject.Find("Speech");
        RuntimeServices.SetProperty(speech.transform.GetComponent(typeof(TextMesh)), "text", d);
        yield return new WaitForSeconds(7);
        int a = grade;
        if (a == 1)
            d = "god, you're fucking lazy";
        else if (a == 3)
            d = "you're a terrible cook, just like your mother";
        else if (a == 4)
            d = "this tastes like piss";
        else if (a == 5)
        {
            d = "not bad";
            points += 10f;
        }
        else if (a == 6)
            d = "the dog shits better food than this";
        else if (a == 7)
            d = "are you trying to poison me?";
        else if (a == 8)
            d = "I've had better";
        RuntimeServices.SetProperty(speech.transform.GetComponent(typeof(TextMesh)), "text", d);
        plate2.SetActiveRecursively(false);
        // This raise may go over hungerCeiling; the clamp in Update pulls it back on the next frame.
        hunger = checked(hunger + 15);
        // Meal points are not divided by pissedoff.
        points += 10f;
        yield return new WaitForSeconds(5);
        RuntimeServices.SetProperty(speech.transform.GetComponent(typeof(TextMesh)), "text", string.Empty);
    }

    /// <summary>
    /// After the beer is delivered, hunger rises by 5 and points by 10. After three seconds
    /// secondAud plays and the prop and speech are cleared.
    /// </summary>
    public virtual IEnumerator dropBeer()
    {
        busy = true;
        canlove = true;
        yield return new WaitForSeconds(0.1f);
        busy = false;
        beerProp.SetActiveRecursively(true);
        arms[1].gameObject.SetActiveRecursively(true);
        beerArm.SetActiveRecursively(false);
        GameObject speech = GameObject.Find("Speech");
        RuntimeServices.SetProperty(speech.transform.GetComponent(typeof(TextMesh)), "text", "took ya long enough");
        // Like the meal's raise, this can exceed hungerCeiling until Update clamps it.
        hunger = checked(hunger + 5);
        points += 10f;
        yield return new WaitForSeconds(3);
        secondAud.Play();
        beerProp.SetActiveRecursively(false);
        RuntimeServices.SetProperty(speech.transform.GetComponent(typeof(TextMesh)), "text", string.Empty);
    }

    /// <summary>
    /// One point is lost every 2.5 seconds while plate2 is hidden, so a full meter with no food
    /// reaches 0 after about 250 seconds.
    /// </summary>
    public virtual IEnumerator eatHunger()
    {
        bool eating = true;
        while (eating)
        {
            if (!plate2.active)
                hunger = checked(hunger - 1);
            yield return new WaitForSeconds(2.5f);
            // The test comes after the wait, by which time Update has clamped any negative value
            // to 0. It starts alwaysHunger once and ends this loop.
            if (hunger == 0)
            {
                StartCoroutine_Auto(alwaysHunger());
                eating = false;
            }
        }
    }

    public virtual IEnumerator doHungercut()
    {
        // While canShoot is true the whole cutscene and its 30-point loss are skipped, and that
        // threshold does not fire again.
        if (!canShoot)
        {
            cutSpeech.text = "HURRY UP NEXT TIME";
            // CutsceneCamera is looked up by name on every step, so the object must exist whenever
            // this runs.
            RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(Camera)), "enabled", true);
            RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(av)), "shakeNow", true);
            cutHus.transform.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(0.5f);
            RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(BlurEffect)), "enabled", true);
            yield return new WaitForSeconds(0.5f);
            RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(BlurEffect)), "enabled", false);
            RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(Camera)), "enabled", false);
            points -= 30f;
            cutSpeech.text = string.Empty;
        }
    }

    /// <summary>
    /// Runs for the rest of the scene. Each round sets pissedoff to 2, plays the cutscene and
    /// removes 100 points, then waits 60 seconds. While canShoot is true it checks again every
    /// frame.
    /// </summary>
    public virtual IEnumerator alwaysHunger()
    {
        while (true)
        {
            if (!canShoot)
            {
                // Forcing hunger back to 0 keeps it matching the ceiling pinned in Update.
                hunger = 0;
                pissedoff = 2f;
                cutSpeech.text = "YOU MADE ME DO THIS";
                RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(Camera)), "enabled", true);
                RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(av)), "shakeNow", true);
                // This change lasts only until the next Update, which sets the controller from
                // busy again.
                RuntimeServices.SetProperty(transform.GetComponent(typeof(ThirdPersonController)), "enabled", false);
                cutHus.transform.GetComponent<Animation>().Play();
                yield return new WaitForSeconds(0.5f);
                RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(BlurEffect)), "enabled", true);
                yield return new WaitForSeconds(0.5f);
                RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(BlurEffect)), "enabled", false);
                RuntimeServices.SetProperty(GameObject.Find("CutsceneCamera").transform.GetComponent(typeof(Camera)), "enabled", false);
                cutSpeech.text = string.Empty;
                points -= 100f;
                yield return new WaitForSeconds(60);
            }
            else
                yield return null;
        }
    }

    public virtual void Main()
    {
    }
}
