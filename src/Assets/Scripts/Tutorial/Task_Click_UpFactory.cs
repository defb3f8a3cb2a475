/*
 * Tutorial step that replaces every listener on FactoryUI's upgrade button with a one-shot
 * handler. That handler clears itself, runs the tutorial upgrade, restores the normal upgrade
 * handling, then completes the task.
 */
using UnityEngine.UI;

public class Task_Click_UpFactory : TutorialClickButton
{
    public override Button button
    {
        get { return FactoryUI.instance.buttonUpgrade; }
    }
    protected override void Start()
    {
        base.Start();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            button.onClick.RemoveAllListeners();
            FactoryUI.instance.OnClickButtonUpgradeForTutorial();
            FactoryUI.instance.RestoreButtonUpgade();
            CallBackAndDestroy();
        });
    }
}
