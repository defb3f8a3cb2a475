/*
 * Starts at the first scene with no connection and expects a confirm dialog with the connection
 * error text; its OK button must lead to the GamePlay scene, with the base showing the play and
 * shop buttons.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void OfflineFirstSceneShowsTheDialogAndItsOkLeadsToTheBase()
    {
        Game.Start("FirstScene");
        Engine.Run(2);
        var dialog = Game.Find<UIWindowConfirm>();
        Assert.NotNull(dialog);
        Assert.Equal(LocalizationFacade.GetTextById("google_play_connection_error"), dialog.textMessage.text);

        Assert.True(Host.Click("buttonYes"));
        Engine.Run(2);
        Assert.Equal("GamePlay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Game.Find<UIMetaGame>());
        string shown = Host.Show();
        Assert.Contains("buttonPlay", shown);
        Assert.Contains("buttonShop", shown);
    }
}
