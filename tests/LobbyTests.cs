/*
 * Drives the lobby windows as a player would and checks what they show: profiles, avatar and
 * nickname changes, achievement awards, friends, search, praise, mail rewards and friend-request
 * notices. Each test calls Enter, opens a window with Open, then calls its handlers or clicks
 * through Host, runs frames with Host.Frame and reads list rows with Row. It also calls the Module
 * behind a window directly, to check that a repeated or refused action returns false.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : World
{
    /// <summary>
    /// IDs of two other players: Alice's friend request waits in the notices, while Bob is not a
    /// friend and gets the add label when searched.
    /// </summary>
    const int Alice = 10002, Bob = 10003;

    /// <summary>
    /// An achievement slot's icon is the Image on the slot's second child, and an empty slot has a
    /// null sprite.
    /// </summary>
    static Sprite Icon(PlayerInfoWindow info, int slot) => info.showList[slot].GetChild(1).GetComponent<Image>().sprite;

    /// <summary>The mail window on its notices tab, clicked as the player would.</summary>
    static MailWindow OpenNotices()
    {
        MailWindow mail = Open<MailWindow>("Mail");
        var tab = new GameObject("tab").AddComponent<Button>();
        tab.onClick.AddListener(mail.OnNotice);
        Host.Click(tab);
        // One frame runs before any row is read, as the tests also do after calling OnNotice
        // directly.
        Host.Frame();
        return mail;
    }

    /// <summary>Agrees to the seeded player's friend request through the notices tab.</summary>
    static MailWindow AgreeToAlice()
    {
        MailWindow mail = OpenNotices();
        NoticeContr notice = Row<NoticeContr>(mail.mailPanel, 0);
        // The first notice must be Alice's pending request, with its agree button showing, before
        // it is accepted.
        Assert.Equal("小明", notice.nameTxt.text);
        Assert.True(notice.agreeBtn.gameObject.activeSelf);
        notice.OnAgree();
        Assert.Equal("已同意", notice.answerTxt.text);
        return mail;
    }

    [Fact]
    public void OwnProfileShowsThePlayer()
    {
        Enter();
        PlayerInfoWindow info = Open<PlayerInfoWindow>("PlayerInfo");
        Assert.Equal("visitor", info.nameTxt.text);
        Assert.Equal("等级：1", info.levelTxt.text);
        Assert.Equal("ID：10004", info.IDTxt.text);
        Assert.Equal("杀敌/死亡：0/0", info.KDATxt.text);
        Assert.Equal("0/100", info.experienceTxt.text);
        Assert.Equal("UI/Head/head_0", info.headBtn.GetComponent<Image>().sprite.name);
        // The player starts with two achievements earned, so the third slot stays empty.
        Assert.Equal("UI/Achievement/achievement_1", Icon(info, 0).name);
        Assert.Equal("UI/Achievement/achievement_2", Icon(info, 1).name);
        Assert.Null(Icon(info, 2));
        // The tip stays lit while an earned award is unclaimed; claiming both awards turns it off.
        Assert.True(info.achievemetTip.activeSelf);
        Assert.False(info.praiseBtn.interactable);
    }

    [Fact]
    public void NicknameChangesWhenEditingEnds()
    {
        Enter();
        PlayerInfoWindow info = Open<PlayerInfoWindow>("PlayerInfo");
        info.nameTxt.text = "新名字";
        info.nameTxt.onEndEdit.Invoke(info.nameTxt.text);
        Assert.Equal("新名字", Menu.mainWindow.nickNameTxt.text);

        // A name already held by another player is refused, and the field goes back to the current
        // name.
        info.nameTxt.text = "小明";
        info.nameTxt.onEndEdit.Invoke(info.nameTxt.text);
        Assert.Equal("新名字", info.nameTxt.text);
        Assert.Equal("新名字", Player.Nickname);

        // With the server stopped, the rename is reverted and an avatar change returns false.
        Server.Stop();
        info.nameTxt.text = "别名";
        info.nameTxt.onEndEdit.Invoke(info.nameTxt.text);
        Assert.Equal("新名字", info.nameTxt.text);
        Assert.False(Module<AccountModule>().ChangeHead(3));
    }

    [Fact]
    public void AvatarPickedAndChanged()
    {
        Enter();
        PlayerInfoWindow info = Open<PlayerInfoWindow>("PlayerInfo");
        info.OpenHeadPanel();
        Assert.Equal(10, info.headPanel.childCount);
        Assert.False(info.headPanelBtn.interactable);
        Host.Click(Row<HeadContr>(info.headPanel, 3).headImg);
        Assert.Equal("UI/Head/head_3", info.headImg.sprite.name);
        Assert.True(info.headPanelBtn.interactable);

        // Applying the pick updates the profile button, the header and the player's face ID, then
        // turns the change button off again.
        info.onClickChangeBtn();
        Assert.False(info.headPanelBtn.interactable);
        Assert.Equal("UI/Head/head_3", info.headBtn.GetComponent<Image>().sprite.name);
        Assert.Equal("UI/Head/head_3", Menu.mainWindow.headImage.sprite.name);
        Assert.Equal(3, Player.Faceid);
    }

    [Fact]
    public void EarnedAchievementsAreClaimedOnce()
    {
        Enter();
        PlayerInfoWindow info = Open<PlayerInfoWindow>("PlayerInfo");
        info.OpenAchievementPanel();
        // Four achievements with a panel height of two rows of 160.9, which is 321.8, compared to
        // three decimal places.
        Assert.Equal(4, info.achievementPanel.childCount);
        Assert.Equal(2 * 160.9f, info.achievementPanel.GetComponent<RectTransform>().sizeDelta.y, 3);
        AchievementContr first = Row<AchievementContr>(info.achievementPanel, 0), third = Row<AchievementContr>(info.achievementPanel, 2);
        // An earned achievement has no material and shows a claim button; the third, not earned,
        // shows its own mat and no button.
        Assert.Null(first.img.material);
        Assert.True(first.btn.activeSelf);
        Assert.Same(third.mat, third.img.material);
        Assert.False(third.btn.activeSelf);

        // Claiming the first award adds 50 gold (1000 to 1050) and 5 diamonds (50 to 55 in the
        // header).
        first.OnReceive();
        Assert.False(first.btn.activeSelf);
        Assert.Equal(1050, Player.Gold);
        Assert.Equal("55", Menu.mainWindow.diamondTxt.text);
        Assert.True(info.achievemetTip.activeSelf);
        Row<AchievementContr>(info.achievementPanel, 1).OnReceive();
        Assert.False(info.achievemetTip.activeSelf);

        // Claiming award 1 again and claiming unearned award 3 both fail, so gold stays at 1130;
        // the second award added 80.
        Assert.False(Module<AchievementModule>().GetAward(1));
        Assert.False(Module<AchievementModule>().GetAward(3));
        Assert.Equal(1130, Player.Gold);

        // Destroying the window and running a frame must clear the module's refresh.
        Object.Destroy(info.gameObject);
        Host.Frame();
        Assert.Null(Module<AchievementModule>().refresh);
    }

    [Fact]
    public void FriendListShowsFriends()
    {
        Enter();
        FriendWindow friends = Open<FriendWindow>("Friend");
        Assert.Equal(0, friends.panel.childCount);
        AgreeToAlice();
        friends = Open<FriendWindow>("Friend");
        Host.Frame();
        FriendDataContr row = Row<FriendDataContr>(friends.panel, 0);
        Assert.Equal("小明", row.nameTxt.text);
        Assert.Equal("UI/Head/head_3", row.headImg.sprite.name);
        Assert.Equal("查看", row.btn.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void SearchFindsFriendsAndStrangers()
    {
        Enter();
        AgreeToAlice();
        FriendWindow friends = Open<FriendWindow>("Friend");
        // Bob is not yet a friend and gets the add label; clicking it sends a request and disables
        // the button, and a second request returns false.
        friends.idTxt.text = Bob + "";
        friends.OnSearchFriend();
        Host.Frame();
        FriendDataContr row = Row<FriendDataContr>(friends.panel, 0);
        Assert.Equal("小红", row.nameTxt.text);
        Assert.Equal("添加", row.btn.transform.GetChild(0).GetComponent<Text>().text);
        Host.Click(row.btn);
        Assert.False(row.btn.interactable);
        Assert.False(Module<FriendModule>().SendApply(Bob));

        friends.idTxt.text = Alice + "";
        friends.OnSearchFriend();
        Host.Frame();
        Assert.Equal("查看", Row<FriendDataContr>(friends.panel, 0).btn.transform.GetChild(0).GetComponent<Text>().text);

        // With one friend made, an empty search is expected to leave a single row.
        friends.idTxt.text = "";
        friends.OnSearchFriend();
        Host.Frame();
        Assert.Equal(1, friends.panel.childCount);
    }

    [Fact]
    public void FriendProfileIsPraisedOnce()
    {
        Enter();
        AgreeToAlice();
        FriendWindow friends = Open<FriendWindow>("Friend");
        // Clicking the friend's view button shows her profile in the PlayerInfo window and hides
        // the friend window.
        Host.Click(Row<FriendDataContr>(friends.panel, 0).btn);
        PlayerInfoWindow info = Open<PlayerInfoWindow>("PlayerInfo");
        Assert.True(info.gameObject.activeSelf);
        Assert.False(friends.gameObject.activeSelf);
        Assert.Equal("小明", info.nameTxt.text);
        Assert.Equal("等级：5", info.levelTxt.text);
        Assert.Equal("UI/Achievement/achievement_3", Icon(info, 2).name);
        Assert.True(info.praiseBtn.interactable);

        info.OnClickPraise();
        Assert.Equal("8", info.praiseTxt.text);
        Assert.False(info.praiseBtn.interactable);
        // Closing returns to the friend window and switches the profile back to the player's own,
        // which has no third achievement icon.
        info.Close();
        Assert.True(friends.gameObject.activeSelf);
        Assert.Equal("mine", Module<AccountModule>().infoType);
        Menu.OpenPanelByName("PlayerInfo");
        Assert.False(info.showList[2].GetChild(1).gameObject.activeSelf);

        Module<FriendModule>().SeeFriend(Alice);
        Assert.False(info.praiseBtn.interactable);
        Assert.False(Module<FriendModule>().PraiseFriend(Alice));
    }

    [Fact]
    public void MailIsReadAndItsRewardClaimedOnce()
    {
        Enter();
        MailWindow mail = Open<MailWindow>("Mail");
        MailContr welcome = Row<MailContr>(mail.mailPanel, 0), notice = Row<MailContr>(mail.mailPanel, 1);
        Assert.True(welcome.tip.activeSelf);
        welcome.OpenDetail();
        Assert.True(mail.detailPanel.activeSelf);
        Assert.Equal("欢迎", mail.mailTitle.text);
        Assert.True(mail.receiveBtn.interactable);
        // The header's mail tip stays on after the welcome mail is read, and goes off only once
        // the notice mail has been read too.
        Assert.True(Menu.mainWindow.mailTip.activeSelf);

        notice.OpenDetail();
        Assert.False(mail.receiveBtn.gameObject.activeSelf);
        Assert.False(Menu.mainWindow.mailTip.activeSelf);

        welcome.OpenDetail();
        // The claimed label survives closing and reopening the detail; the reward is 100 gold
        // (1000 to 1100) and is given only once.
        mail.OnReceive();
        Assert.False(mail.receiveBtn.interactable);
        Assert.Equal("已领取", mail.receiveBtn.transform.GetChild(0).GetComponent<Text>().text);
        mail.OnCloseDetail();
        welcome.OpenDetail();
        Assert.False(mail.receiveBtn.interactable);
        Assert.Equal(1100, Player.Gold);
        Assert.False(Module<MailModule>().ReceiveReward(Module<MailModule>().GetMailList()[0]));
        Assert.Equal(1100, Player.Gold);
    }

    [Fact]
    public void RefusedFriendRequestIsRecorded()
    {
        Enter();
        MailWindow mail = OpenNotices();
        // After a refusal the window stays on the notices tab, so its title is still the notice
        // title.
        Row<NoticeContr>(mail.mailPanel, 0).OnRefuse();
        Assert.Equal("消息通知", mail.title.text);

        mail.OnNotice();
        Host.Frame();
        NoticeContr notice = Row<NoticeContr>(mail.mailPanel, 0);
        Assert.False(notice.agreeBtn.gameObject.activeSelf);
        Assert.Equal("已拒绝", notice.answerTxt.text);
        Assert.Empty(Module<FriendModule>().GetFriendList());
    }
}
