/*
 * Exercises the store, warehouse and video gallery panels of the main menu after a visitor login.
 * Balances trace from a starting account of 1000 gold and 50 diamonds, as the purchases below show
 * by leaving 500, 700 and 20. Scrolling lists are driven by setting a panel's local position
 * between OnPointerDown and OnPointerUp, which should select the row at that offset. Server
 * configuration is edited before Enter whenever a test needs a different lock state or video id.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : World
{
    /// <summary>
    /// Reads the caption of a button from the Text on its first child.
    /// </summary>
    static string Label(Button button) => button.transform.GetChild(0).GetComponent<Text>().text;

    [Fact]
    public void StoreRolesAreUnlockedWithTheirSkins()
    {
        Enter();
        StoreWindow store = Open<StoreWindow>("Store");
        Menu.OpenPanelByName("Home");
        Open<StoreWindow>("Store");
        Host.Frame();
        // There are three role rows: the first is owned and unlocked, the second is still locked,
        // and the owned role's model character_1 is shown.
        Assert.Equal(3, store.rolePanel.childCount);
        Assert.False(Row<StoreRoleContr>(store.rolePanel, 0).lockImg.activeSelf);
        Assert.True(Row<StoreRoleContr>(store.rolePanel, 1).lockImg.activeSelf);
        Assert.Equal("已解锁", Label(store.roleLockBtn));
        Assert.Equal("character_1", store.characterPos.GetChild(0).name);

        // Selecting role 2 offers it for 500 gold. Unlocking takes gold from 1000 to 500 and also
        // unlocks the role's first skin.
        Host.Click(Row<StoreRoleContr>(store.rolePanel, 1).head);
        Assert.Equal("500金币解锁", store.roleLockTxt.text);
        Assert.True(store.roleLockBtn.interactable);
        store.OnUnlockRoleSkin();
        Host.Frame();
        Assert.Equal("500", store.goldTxt.text);
        Assert.False(Row<StoreRoleContr>(store.rolePanel, 1).lockImg.activeSelf);
        Assert.False(Row<StoreRoleSkinContr>(store.roleSkinPanel, 0).lockImg.activeSelf);

        // Its second skin costs 30 diamonds; buying it leaves 20, records role skin 4 and disables
        // the button.
        Host.Click(Row<StoreRoleSkinContr>(store.roleSkinPanel, 1).btn);
        Assert.Equal("30钻石解锁", store.roleLockTxt.text);
        store.OnUnlockRoleSkin();
        Assert.True(Module<RoleModule>().IsHaveRoleSkin(4));
        Assert.Equal("20", store.dimaondTxt.text);
        Assert.False(store.roleLockBtn.interactable);

        // Role 3 costs 5000 gold, more than the 500 left, so the button is disabled and labelled
        // as not enough gold.
        Host.Click(Row<StoreRoleContr>(store.rolePanel, 2).head);
        Assert.Equal("5000金币解锁", store.roleLockTxt.text);
        Assert.False(store.roleLockBtn.interactable);
        Assert.Equal("金币不足", Label(store.roleLockBtn));
    }

    [Fact]
    public void StoreWeaponSkinsAreBrowsedAndUnlocked()
    {
        // Locking the rifle's first skin in the config before login makes the first selection show
        // the unlock caption.
        Server.Data.Config.Weaponinfo[0].Weaponskinlist[0].Unlockstatus = 0;
        Enter();
        StoreWindow store = Open<StoreWindow>("Store");
        store.OnWeapon();
        Host.Frame();
        Assert.Equal("步枪", store.nameTxt.text);
        // The rifle shows a damage bar of 0.6, a clip size of 30 and five skin rows.
        Assert.Equal(0.6f, store.damageTxt.value, 4);
        Assert.Equal("30", store.clipsizeTxt.text);
        Assert.Equal(5, store.weaponSkinPanel.childCount);
        Assert.Equal("解锁", Label(store.weaponLockBtn));

        store.OnPointerDown();
        // Rows are 152.51 apart. An offset of two rows plus 10 selects the third skin, and after
        // release the panel eases to 2 × 152.51 + 76, that row's snap point.
        store.weaponSkinPanel.localPosition = new Vector3(0, 2 * 152.51f + 10, 0);
        store.OnPointerUp();
        Assert.Equal("300金币解锁", store.weaponLockTxt.text);
        Assert.True(store.weaponLockBtn.interactable);
        // Paying 300 gold leaves 700 and unlocks skin 2.
        store.OnUnlockWeaponSkin();
        Assert.Equal(700, Player.Gold);
        Assert.False(Module<WeaponModule>().IsSkinLock(2));
        Assert.False(store.weaponLockBtn.interactable);
        Assert.Equal("已解锁", Label(store.weaponLockBtn));
        Assert.True(Host.RunUntil(() => Mathf.Abs(store.weaponSkinPanel.localPosition.y - (2 * 152.51f + 76)) < 0.01f));
        // An offset of six rows lies past the snap point of the last of the five rows and selects
        // a skin priced at 200 diamonds.
        store.weaponSkinPanel.localPosition = new Vector3(0, 6 * 152.51f, 0);
        store.OnPointerUp();
        Assert.Equal("200钻石解锁", store.weaponLockTxt.text);

        store.OnNextWeapon();
        Assert.Equal("狙击枪", store.nameTxt.text);
        Host.SetAxis("Mouse X", 1);
        // Dragging with Mouse X at 1 turns the shown model by 10 degrees (PI/18), so its forward
        // gains a negative x.
        store.OnDrag();
        Vector3 facing = store.characterPos.GetChild(0).rotation * new Vector3(0, 0, 1);
        Assert.Equal(-(float)System.Math.Sin(System.Math.PI / 18), facing.x, 4);
    }

    [Fact]
    public void WarehouseSetsTheDisplayRole()
    {
        Enter();
        // A second role is owned before the warehouse opens, so both roles can be browsed.
        Assert.True(Module<RoleModule>().UnlockRole(Module<RoleModule>().roleList[1]));
        var canvas = Host.Load<CharacterCreatorCanvas>();
        WareHouseWindow house = Open<WareHouseWindow>("WareHouse");
        Host.Frame();
        // The role panel holds four children, and the first role is already on display, so setting
        // it is disabled.
        Assert.Equal(4, house.rolePanel.childCount);
        Assert.Equal("新兵", house.roleNameTxt.text);
        Assert.False(house.setRoleBtn.interactable);
        Assert.Equal("已展示", house.setRoleBtn.transform.GetChild(0).GetComponent<Text>().text);

        // Each step to the next role moves the panel 284 further left of its rest position -421.6.
        Assert.True(Host.RunUntil(() => house.rolePanel.localPosition.x == -421.6f));
        house.OnNext();
        Host.Frame();
        Assert.Equal("侦察兵", house.roleNameTxt.text);
        Assert.Equal(1, house.skinPanel.childCount);
        Assert.True(house.setRoleBtn.interactable);
        // Child 1 of each skin row is the button from the Prefabs/skin object built in World,
        // after its frame.
        Host.Click(house.skinPanel.GetChild(0).GetChild(1).GetComponent<Button>());
        // Displaying role 2 with skin 3 swaps the creator canvas to character_2 and disables the
        // button again.
        house.OnChangeRole();
        Assert.False(house.setRoleBtn.interactable);
        Assert.Equal(2, Player.Roleid);
        Assert.Equal(3, Player.Roleskinid);
        Assert.Equal("character_2", canvas.characterPos.GetChild(0).name);
        Assert.True(Host.RunUntil(() => house.rolePanel.localPosition.x == -421.6f - 284));

        // Stepping back and then forward again returns the panel to the second role's position.
        house.OnLast();
        Assert.Equal("新兵", house.roleNameTxt.text);
        Host.Frame();
        house.OnNext();
        Assert.True(Host.RunUntil(() => house.rolePanel.localPosition.x == -421.6f - 284));
    }

    [Fact]
    public void WarehouseEquipsAWeaponSkin()
    {
        // The second weapon's first skin is locked in the config, so it has to be unlocked later
        // in the test.
        Server.Data.Config.Weaponinfo[1].Weaponskinlist[0].Unlockstatus = 0;
        Enter();
        WeaponModule weapons = Module<WeaponModule>();
        // The first weapon's second skin is bought before the warehouse opens.
        Assert.True(weapons.UnlockWeaponSkin(weapons.weaponList[0].Weaponskinlist[1]));
        WareHouseWindow house = Open<WareHouseWindow>("WareHouse");
        house.OnOpenWeapon();
        Host.Frame();
        Assert.Equal(4, house.weaponPanel.childCount);
        // The gun model comes from Guns/weapon_1, which World built with its renderer on child 0.
        Assert.Equal("weapon_1", house.gunPos.GetChild(0).name);
        Assert.False(house.setWeaponBtn.interactable);

        house.OnPointerDown();
        // Rows here are 151.6 apart; two rows plus 10 selects the skin just bought, shown as
        // texture mat_2.
        house.weaponPanel.localPosition = new Vector3(0, 2 * 151.6f + 10, 0);
        house.OnPointerUp();
        Host.Frame();
        Renderer gun = house.gunPos.GetChild(0).GetChild(0).GetComponent<Renderer>();
        Assert.Equal("Material/Weapon/mat_2", gun.material.mainTexture.name);
        Assert.True(house.setWeaponBtn.interactable);
        // Equipping records skin 2 for id 1, while id 9 keeps 1.
        house.OnSetWeapon();
        Assert.False(house.setWeaponBtn.interactable);
        Assert.Equal(2, weapons.GetSkinById(1));
        Assert.Equal(1, weapons.GetSkinById(9));

        Host.SetAxis("Mouse Y", 1);
        // Mouse Y at 1 tilts the gun by 10 degrees, so its up vector gains a positive z.
        house.OnDrag();
        Vector3 up = house.gunPos.GetChild(0).rotation * new Vector3(0, 1, 0);
        Assert.Equal((float)System.Math.Sin(System.Math.PI / 18), up.z, 4);

        // Back at offset zero the first skin, mat_1, is shown again.
        house.weaponPanel.localPosition = Vector3.zero;
        house.OnPointerUp();
        Host.Frame();
        Assert.Equal("Material/Weapon/mat_1", house.gunPos.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture.name);
        // Once the second weapon's first skin is owned, moving to that weapon and equipping
        // records skin 4 for id 2.
        Assert.True(weapons.UnlockWeaponSkin(weapons.weaponList[1].Weaponskinlist[0]));
        house.OnNextWeapon();
        house.OnSetWeapon();
        Assert.Equal(4, weapons.GetSkinById(2));
    }

    [Fact]
    public void VideosUnlockPlayPauseAndSeek()
    {
        // Giving the first video id 7 shows that unlocking follows the configured id, not the
        // video's place in the list.
        Server.Data.Config.Videoinfo[0].Id = 7;
        Enter();
        VideoWindow gallery = Open<VideoWindow>("Video");
        Assert.Equal("1/3", gallery.countTxt.text);
        Assert.Equal("新手教学未解锁", gallery.tipTxt.text);
        Assert.False(gallery.videoBtn.interactable);

        // Completing video 7 and reopening the gallery switches the tip to unlocked and enables
        // the play button.
        Module<VideoModule>().SetCurrentVideo(7);
        Module<VideoModule>().WatchComplete();
        Menu.OpenPanelByName("Home");
        Open<VideoWindow>("Video");
        Assert.Equal("新手教学已解锁", gallery.tipTxt.text);
        Assert.True(gallery.videoBtn.interactable);

        // With a 100-second clip, two frames should move the slider to 0.01 of its length.
        gallery.videoPlayer.length = 100;
        gallery.PlayVideo();
        Assert.Equal("Video/video_0.mp4", gallery.videoPlayer.url);
        Host.Frame();
        Host.Frame();
        Assert.Equal(0.01f, gallery.slider.value, 4);
        // The play button toggles: the first press pauses and shows the pause sprite, and the
        // second resumes.
        gallery.OnEvent_ButtonClick_Play();
        Assert.False(gallery.videoPlayer.isPlaying);
        Assert.Equal("UI/Video/pause", gallery.playBtn.sprite.name);
        gallery.OnEvent_ButtonClick_Play();
        Assert.True(gallery.videoPlayer.isPlaying);

        // Holding the slider pauses playback. Releasing it resumes, with the time expected between
        // 1.0 and 1.03 seconds.
        gallery.moviePlayerSlider.MouseDown = true;
        Host.Frame();
        Assert.False(gallery.videoPlayer.isPlaying);
        gallery.slider.value = 0.5f;
        gallery.moviePlayerSlider.MouseDown = false;
        Host.Frame();
        Assert.True(gallery.videoPlayer.isPlaying);
        Assert.InRange(gallery.videoPlayer.time, 1.0, 1.03);

        gallery.OnNext();
        Assert.Equal("2/3", gallery.countTxt.text);
    }

    [Fact]
    public void VideoRewardIsClaimedOnceWhenUnlocked()
    {
        Enter();
        Module<VideoModule>().SetCurrentVideo(1);
        // Only video 1 is watched, so reward 1 shows already_1 while reward 2 still shows award_2.
        Module<VideoModule>().WatchComplete();
        VideoWindow gallery = Open<VideoWindow>("Video");
        Assert.Equal("UI/Video/already_1", gallery.rewardList[0].image.sprite.name);
        Assert.Equal("UI/Video/award_2", gallery.rewardList[1].image.sprite.name);

        // Claiming reward 1 raises gold from 1000 to 1050, disables its button and enables the
        // frame Image that BuildMenu placed around it. A second claim through the module returns
        // false.
        gallery.GetReward(1);
        Assert.False(gallery.rewardList[0].interactable);
        Assert.True(gallery.rewardList[0].transform.parent.GetComponent<Image>().enabled);
        Assert.Equal(1050, Player.Gold);
        Assert.False(Module<VideoModule>().GetReward(1));
        // Video 2 is unwatched, so its reward stays claimable and gold is unchanged.
        gallery.GetReward(2);
        Assert.True(gallery.rewardList[1].interactable);
        Assert.Equal(1050, Player.Gold);
    }
}
