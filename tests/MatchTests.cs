/*
 * Drives round scoring, the play-time rules for minors, team spawning, a video-gated item pickup,
 * on-screen pad and stick input, and several per-frame visual scripts through the shared World
 * setup. Each test builds only the components it needs with Host.Load. It then advances time with
 * Host.Frame or Host.RunUntil and asserts on the state that results. Components loaded with false
 * start inactive, so fields can be set before their first update.
 */
using CnControls;
using StylizedWaterShader;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Video;
using Xunit;

public class MatchTests : World
{
    [Fact]
    public void RoundIsReportedAndTheHeaderFollows()
    {
        Enter();
        PlayerModule round = Module<PlayerModule>();
        Assert.True(round.StartGame());
        // Scores add up: 3 then 2 give 5 before the round ends.
        round.AddScore(3);
        round.AddScore(2);
        Assert.Equal(5, round.GetSocre());
        // With a ranked result of 1, ending the round should leave the header at level 2,
        // experience 20 of 200, gold 1100 and diamonds 60, read back from the main window's
        // labels.
        NetworkGameplay.EndgameRanked = 1;
        Assert.True(round.EndGame());
        Assert.Equal("2", Menu.mainWindow.levelTxt.text);
        Assert.Equal("20/200", Menu.mainWindow.experienceTxt.text);
        Assert.Equal("1100", Menu.mainWindow.goldTxt.text);
        Assert.Equal("60", Menu.mainWindow.diamondTxt.text);
        // Starting a new round clears the score, so the 5 from the previous round must not carry
        // over.
        Assert.True(round.StartGame());
        Assert.Equal(0, round.GetSocre());
    }

    [Fact]
    public void MinorRoundPastThePlayRulesShowsTheTip()
    {
        // A play window from hour 0 to hour 24 covers the whole day, so the minor can log in at
        // any time.
        Server.Data.PlayFrom = 0;
        Server.Data.PlayTo = 24;
        Enter(Minor);
        Login.OnLoginConfirm();
        Assert.True(Host.RunUntil(() => Menu != null));
        PlayerModule round = Module<PlayerModule>();
        // With zero daily minutes left, ending the round fails and the tip reports that today's
        // play time has run out.
        Server.Data.DailyMinutes = 0;
        round.StartGame();
        Assert.False(round.EndGame());
        var tip = Host.Load<GameTipWindow>();
        Assert.Equal("您今日的游戏时长已超时，", tip.text[0].text);

        // Closing the window to hour 0 puts every hour outside it, so the next failed round should
        // show the allowed-hours text instead.
        Server.Data.PlayTo = 0;
        round.StartGame();
        Assert.False(round.EndGame());
        // The tip's new text is only checked after the window is switched off and on again.
        tip.gameObject.SetActive(false);
        tip.gameObject.SetActive(true);
        Assert.Equal("请在8：00-22：00", tip.text[0].text);
    }

    [Fact]
    public void TeamButtonsSpawnWhileNoCharacterLives()
    {
        var players = Host.Load<PlayerManager>();
        var style = Host.Load<StyleManager>();
        // Loaded inactive so the skin can be cleared before the mode first runs.
        var match = Host.Load<DeathMatchMod>(false);
        match.skin = null;
        match.gameObject.SetActive(true);
        // No respawn option is set, so a character can only appear through the team buttons.
        Assert.False(players.SavePlayer || players.AskForRespawn || players.AutoRespawn);
        MouseLock.MouseLocked = true;
        // One frame should assign the first style skin and release the mouse lock so the buttons
        // can be clicked.
        Host.Frame();
        Assert.Same(style.skins[0], match.skin);
        Assert.False(MouseLock.MouseLocked);

        // A click 250 pixels left of the screen centre spawns a team 1 character, and the same
        // offset to the right means team 2.
        Host.ClickGUI(new Vector2(Screen.width / 2 - 250, Screen.height / 2));
        Assert.True(players.PlayingCharacter.IsAlive);
        Assert.Equal(1, players.PlayingCharacter.Team);
        CharacterSystem first = players.PlayingCharacter;
        // While that character lives, the team 2 button leaves it in place.
        Host.ClickGUI(new Vector2(Screen.width / 2 + 250, Screen.height / 2));
        Assert.Same(first, players.PlayingCharacter);

        // Once the character is dead and a PlayerConnector exists, the right button spawns a team
        // 2 character.
        first.IsAlive = false;
        Host.Load<PlayerConnector>();
        Host.ClickGUI(new Vector2(Screen.width / 2 + 250, Screen.height / 2));
        Assert.Equal(2, players.PlayingCharacter.Team);
    }

    [Fact]
    public void WatchedPickupAloneDropsItsItem()
    {
        Enter();
        // Both windows start inactive so the confirm window can be named and placed under the HUD
        // before the HUD activates.
        var hud = Host.Load<HudManager>(false);
        var confirm = Host.Load<VideoConfirmWindow>(false);
        VideoPlayer player = confirm.video.gameObject.AddComponent<VideoPlayer>();
        // A three-second clip lets RunUntil see playback end.
        player.length = 3;
        confirm.name = "VideoConfirmPanel";
        confirm.transform.SetParent(hud.transform);
        hud.gameObject.SetActive(true);
        var item = new GameObject("ammo");
        item.AddComponent<Light>();
        Host.Register("ammo", item);
        // Two pickups with video ids 1 and 2, at x 0 and 10 and z 5, each set to drop the
        // registered ammo object, which carries a Light so a drop can be found.
        VideoPrefab[] pickups = new VideoPrefab[2];
        for (int i = 0; i < 2; i++)
        {
            pickups[i] = Host.Load<VideoPrefab>(false);
            pickups[i].videoId = i + 1;
            pickups[i].gameObject.AddComponent<ItemDropAfterDead>().item = item;
            pickups[i].transform.position = new Vector3(i * 10, 0, 5);
            pickups[i].gameObject.SetActive(true);
        }

        // Picking up the first one opens the confirm window, and watching plays video_1, matching
        // its id.
        pickups[0].Pickup(null);
        Assert.True(confirm.gameObject.activeSelf);
        confirm.OnWatchVideo();
        Assert.Equal("Video/video_1.mp4", player.url);
        Host.Frame();
        // After one frame the video is not yet recorded as watched, and the id should appear once
        // playback stops.
        Assert.Empty(Module<VideoModule>().alreadyVedioList);
        Assert.True(Host.RunUntil(() => !player.isPlaying));
        Assert.Contains(1, Module<VideoModule>().alreadyVedioList);
        // The drop sits at the first pickup's position (x 0, z 5).
        Light dropped = Object.FindObjectOfType<Light>();
        Assert.Equal(5, dropped.transform.position.z);
        Assert.Equal(0, dropped.transform.position.x);
        // Once it is hidden no Light is left, so the second, unwatched pickup dropped nothing.
        dropped.gameObject.SetActive(false);
        Assert.Null(Object.FindObjectOfType<Light>());

        // Closing hides both the window and its video object.
        confirm.OnClose();
        Assert.False(confirm.gameObject.activeSelf);
        Assert.False(confirm.video.gameObject.activeSelf);
    }

    [Fact]
    public void PadAndStickFollowThePointer()
    {
        var pad = Host.Load<Dpad>();
        // The second axis is inverted, so a press on it reads -1 instead of 1.
        pad.DpadAxis[1].AxisMultiplier = -1;
        for (int i = 0; i < 2; i++)
        {
            pad.DpadAxis[i].RectTransform.sizeDelta = new Vector2(50, 50);
            pad.DpadAxis[i].transform.position = new Vector3(100 * i, 0, 0);
        }
        // Axis 0 sits at x 0 and axis 1 at x 100, each 50 by 50; the press at (110, 10) should
        // land on axis 1 only, which reads 1 times its -1 multiplier.
        pad.OnPointerDown(new PointerEventData { position = new Vector2(110, 10), pointerId = 1 });
        Assert.Equal(0, pad.DpadAxis[0].Axis.Value);
        Assert.Equal(-1, pad.DpadAxis[1].Axis.Value);
        // Releasing a different pointer id leaves the pressed axis alone, and only pointer 1's
        // release resets it to 0.
        pad.OnPointerUp(new PointerEventData { pointerId = 2 });
        Assert.Equal(-1, pad.DpadAxis[1].Axis.Value);
        pad.OnPointerUp(new PointerEventData { pointerId = 1 });
        Assert.Equal(0, pad.DpadAxis[1].Axis.Value);

        var stick = Host.Load<SensitiveJoystick>();
        // The curve runs from (0, 0) with flat tangents to (1, 1) with tangent 2.
        stick.SensitivityCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 2, 2));
        // A drag to (25, -80) should read 0.25 horizontally and -1 vertically, compared to four
        // decimal places.
        stick.OnDrag(new PointerEventData { position = new Vector2(25, -80) });
        Assert.Equal(0.25f, stick.HorizintalAxis.Value, 4);
        Assert.Equal(-1, stick.VerticalAxis.Value, 4);
    }

    [Fact]
    public void VisualScriptsMoveAsTheyShould()
    {
        var plane = Host.Load<AirPlaneFly>();
        // The plane turns about the up axis at 90 per second, so after one frame its forward
        // vector should point along x.
        plane.dir = new Vector3(0, 1, 0);
        plane._RotationSpeed = 90;
        var spinner = Host.Load<ObjRotate>();
        var model = new GameObject("model");
        model.transform.SetParent(spinner.transform);
        // A Mouse X value of 1 during the drag should turn the model's forward by 10 degrees
        // (PI/18) toward negative x.
        Host.SetAxis("Mouse X", 1);
        spinner.OnDrag();
        Host.Frame();
        Assert.Equal(1, (plane.transform.rotation * new Vector3(0, 0, 1)).x, 4);
        Assert.Equal(-System.Math.Sin(System.Math.PI / 18), (model.transform.rotation * new Vector3(0, 0, 1)).x, 4);

        var wheel = Host.Load<WheelAlignment>();
        WheelCollider collider = new GameObject("collider").AddComponent<WheelCollider>();
        collider.radius = 0.5f;
        collider.suspensionDistance = 0.3f;
        collider.rpm = 100;
        collider.transform.position = new Vector3(0, 1, 0);
        // The collider sits at y 1 with radius 0.5 and suspension 0.3, so with no ground hit the
        // wheel is expected at 1 - 0.3 = 0.7.
        wheel.CorrespondingCollider = collider;
        var slip = new GameObject("slip");
        slip.AddComponent<Light>();
        Host.Register("slip", slip);
        wheel.SlipPrefab = slip;
        Host.Frame();
        Assert.Equal(0.7f, wheel.transform.position.y, 4);
        collider.transform.position = new Vector3(0, 0.6f, 0);
        // With a ground hit at (3, 0, 0) and sideways slip 11, the wheel should sit at y 0.5, tilt
        // by 12 degrees (PI/15), and place a slip instance at the hit point's x of 3.
        collider.groundHit = new WheelHit { sidewaysSlip = 11, point = new Vector3(3, 0, 0) };
        Host.Frame();
        Assert.Equal(0.5f, wheel.transform.position.y, 4);
        Assert.Equal(System.Math.Sin(System.Math.PI / 15), (wheel.transform.rotation * new Vector3(0, 1, 0)).z, 4);
        Assert.Equal(3, Object.FindObjectOfType<Light>().transform.position.x);

        var sun = new GameObject("sun");
        Light light = sun.AddComponent<Light>();
        // Adding the shadow caster attaches one command buffer named Water Shadow Mask at
        // AfterScreenspaceMask. Disabling removes it, and re-enabling adds back exactly one, not a
        // second.
        sun.AddComponent<StylizedWaterShadowCaster>();
        Assert.Equal("Water Shadow Mask", light.GetCommandBuffers(LightEvent.AfterScreenspaceMask)[0].name);
        sun.SetActive(false);
        Assert.Empty(light.GetCommandBuffers(LightEvent.AfterScreenspaceMask));
        sun.SetActive(true);
        Assert.Single(light.GetCommandBuffers(LightEvent.AfterScreenspaceMask));

        var role = Host.Load<RoleContr>();
        // The role, weapon and store weapon rows are placed at 375, 167.95 and 3 times 176.2, and
        // after one frame each should scale its child to 0.5.
        role.transform.position = new Vector3(375, 0, 0);
        var weapon = Host.Load<WeaponContr>();
        weapon.transform.position = new Vector3(0, 167.95f, 0);
        var card = Host.Load<StoreWeaponContr>();
        card.transform.position = new Vector3(0, 176.2f * 3, 0);
        Host.Frame();
        Assert.Equal(0.5f, role.child.localScale.x, 4);
        Assert.Equal(0.5f, weapon.child.localScale.y, 4);
        Assert.Equal(0.5f, card.transform.GetChild(0).localScale.z, 4);
    }
}
