// One test a job, each played in the example's house through the stand-in's frames, then the rules
// that the jobs rest on.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares the engine's one static world, which is why the assembly attribute turns off
/// parallel runs; each new House resets that world first.
/// </summary>
public class HouseTests
{
    private static House Play(params string[] commands) => Play(new House(), commands);

    private static House Play(House house, params string[] commands)
    {
        foreach (var command in commands)
            house.Command(command);
        return house;
    }

    /// <summary>
    /// Reads the number from the first "Hunger: N%" found anywhere in the screen line.
    /// </summary>
    private static int Hunger(House house) => int.Parse(Regex.Match(house.Screen(), @"Hunger: (\d+)%").Groups[1].Value);

    /// <summary>
    /// Ten copies of one command, for example ten presses of F1.
    /// </summary>
    private static string[] Ten(string command) => Array.ConvertAll(new string[10], _ => command);

    [Theory]
    [InlineData("Dishes", "[do dishes]", "dishcam", 5, 30)]
    [InlineData("Washer", "[turn dishwasher on]", "maincam", 0.6, 2)]
    [InlineData("Toilet", "[flush toilet]", "maincam", 0.6, 2)]
    [InlineData("Laundry", "[do laundry]", "maincam", 0.6, 12)]
    [InlineData("Clothes", "[fold clothes]", "clothescam", 5, 50)]
    [InlineData("Bath", "[take a bubble bath]", "bathcam", 6, 100)]
    public void Chore(string zone, string prompt, string camera, float seconds, int points)
    {
        // Walking onto the zone takes one frame, and the zone's prompt appears within it.
        var house = Play("walk " + zone);
        Assert.StartsWith("status: " + prompt + " |", house.Screen());
        house.Command("use");
        Assert.EndsWith("camera: " + camera, house.Screen());
        Assert.Equal("you can't walk now", house.Command("walk Stove"));
        // Checking just before and just after the chore's length brackets the moment its points
        // arrive: for Dishes, none at 4.9 s and 30 by 5.1 s.
        house.Wait(seconds - 0.1f);
        Assert.Contains("Points: 0 |", house.Screen());
        house.Wait(0.2f);
        Assert.Contains("Points: " + points + " |", house.Screen());
    }

    [Fact]
    public void CookingAndServing()
    {
        // Each command here runs a set number of frames, so the second use lands at the same point
        // of CookingThing's sweep on every run.
        var house = Play("key F1", "key F1", "walk Stove", "use", "wait 1.48", "use", "wait 3.6");
        Assert.Contains("Points: 20 | Speech:  |", house.Screen());
        house.Command("walk Food");
        house.Command("wait 0.2");
        house.Command("walk DropFood");
        house.Command("wait 0.2");
        Assert.Contains("Speech: om nom nom |", house.Screen());
        // Hunger is read after serving and again 7 s later, when the later reading must be 15
        // higher.
        var hunger = Hunger(house);
        house.Wait(7);
        Assert.Contains("Points: 40 | Speech: not bad |", house.Screen());
        Assert.Equal(hunger + 15, Hunger(house));
    }

    [Fact]
    public void Beer()
    {
        var house = Play("key F1", "walk Fridge");
        Assert.StartsWith("status: [get beer] |", house.Screen());
        house.Command("use");
        house.Command("wait 0.2");
        house.Command("walk DropFood");
        var hunger = Hunger(house);
        house.Command("wait 0.2");
        Assert.Contains("Points: 10 | Speech: took ya long enough |", house.Screen());
        Assert.Equal(hunger + 5, Hunger(house));
    }

    [Fact]
    public void HungerFallsAndTheFirstOutburstComesOnceAt75()
    {
        // 2.4 s is 120 frames: hunger has fallen to 99 by then and to 98 by 2.6 s.
        var house = Play("wait 2.4");
        Assert.Equal(99, Hunger(house));
        house.Wait(0.2f);
        Assert.Equal(98, Hunger(house));
        house.Wait(57.5f);
        Assert.EndsWith("Points: 0 | Speech:  | cutscene: HURRY UP NEXT TIME | camera: CutsceneCamera, maincam", house.Screen());
        house.Wait(1);
        Assert.Contains("Points: -30 | Speech:  | cutscene:  | camera: maincam", house.Screen());
        // Beer would lift hunger back to 75: the ceiling holds it under, and the outburst stays spent.
        Play(house, "walk Fridge", "use", "wait 0.2", "walk DropFood", "wait 0.2");
        Assert.Equal(74, Hunger(house));
        house.Wait(1);
        Assert.Contains("Points: -20 | Speech: took ya long enough | cutscene:  |", house.Screen());
    }

    [Fact]
    public void HungerAtZero()
    {
        // Ten F1 presses, then one more frame before the screen is read.
        var house = Play(Play(Ten("key F1")), "wait 0.02");
        Assert.Contains("status:  |  | Points: 0 |", house.Screen());
        // A null answer means the walk went ahead, so thegun is active by now and the controller
        // is on.
        Assert.Null(house.Command("walk thegun"));
        house.Wait(2.5f);
        Assert.Contains("cutscene: YOU MADE ME DO THIS | camera: CutsceneCamera, maincam", house.Screen());
        Play(house, "wait 1", "walk Dishes", "use", "wait 5.1");
        Assert.Contains("Points: -85 |", house.Screen());
    }

    [Fact]
    public void GunEnding()
    {
        var house = Play(Ten("key F1"));
        Play(house, "wait 3", "walk thegun", "use", "wait 0.4");
        var camera = house.misc.maincam.gameObject;
        Assert.True(camera.GetComponent<Vignetting>().enabled);
        Assert.Equal((2f, 0.5f), (camera.GetComponent<SmoothFollow>().distance, camera.GetComponent<SmoothFollow>().height));
        Assert.True(house.misc.gunArm.active);
        house.Command("walk Kill");
        Assert.StartsWith("status: [kill him] |", house.Screen());
        Assert.Equal("you can't walk now", house.Command("walk Dishes"));
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Play(house, "use", "wait 1");
        Console.SetOut(console);
        // Carriage returns are dropped so the check holds for either newline style.
        Assert.Equal("(gunshot)\nHusband\nDropFood\n", printed.ToString().Replace("\r", string.Empty));
        // Three splat copies stand at one point; the splat taken out of the world is not among
        // those Look finds.
        Assert.Equal(3, Regex.Matches(house.Command("look splat"), @"splat at \(62\.0, 0\.0, -1\.1\), active").Count);
        Assert.EndsWith("camera:  | ending: jail", house.Screen());
        // A GameObject tests false once destroyed, so the player and the main camera are gone.
        Assert.False(house.player);
        Assert.False(camera);
    }

    [Fact]
    public void LeaveEndingAndTheCarDrivingOff()
    {
        var house = Play("walk Leave");
        Assert.StartsWith("status: [leave husband for good] |", house.Screen());
        Play(house, "use", "wait 1");
        Assert.EndsWith("camera:  | ending: leaveScene", house.Screen());
        Assert.False(house.player);
        Assert.Equal("car at (29.0, 0.0, 20.0), active", house.Command("look car"));
    }

    [Fact]
    public void BedEndingAfter1000Points()
    {
        // After nine F2 presses the bed zone is not active, so Walk finds neither its name nor its
        // tag; the tenth press makes it reachable.
        var house = Play(Ten("key F2")[1..]);
        Assert.Equal("there is no Bed to walk to", house.Command("walk Bed"));
        Play(house, "key F2", "walk Bed");
        Assert.StartsWith("status: [ask husband for a favor] |", house.Screen());
        house.Command("use");
        Assert.EndsWith("camera:  | ending: oralcut", house.Screen());
        Assert.False(house.player);
    }

    [Fact]
    public void IconFadesOut()
    {
        // One frame in, the icon shows half alpha; 3 s later it shows 0.
        var house = Play("wait 0.02");
        Assert.Equal("icon at (0.0, 0.0, -10.0), active, alpha 0.50", house.Command("look icon"));
        house.Wait(3);
        Assert.EndsWith("alpha 0.00", house.Command("look icon"));
    }

    [Fact]
    public void LeavingAZoneClearsItsPrompt()
    {
        // CookingThing stands outside every zone, so walking there leaves the Washer zone and
        // clears its prompt, and use then earns nothing.
        var house = Play("walk Washer", "walk CookingThing");
        Assert.StartsWith("status:  |", house.Screen());
        Play(house, "use", "wait 1");
        Assert.Contains("Points: 0 |", house.Screen());
    }

    [Fact]
    public void NoChoreWhileFoodIsCarried()
    {
        // The stove's food is picked up before walking to the dishes, so the Dishes prompt never
        // shows and use leaves the main camera on.
        var house = Play("walk Stove", "use", "wait 5.1", "walk Food", "wait 0.2", "walk Dishes");
        Assert.StartsWith("status:  |", house.Screen());
        house.Command("use");
        Assert.EndsWith("camera: maincam", house.Screen());
    }
}
