/*
 * Ends the game when clicked: Clear sets the score to 100 and reports success, Fail reports
 * failure, and both stop play first.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditButton : EditGame
{
    private enum ButtonType
    {
        Clear,
        Fail
    }
    [SerializeField] private Button button;
    [SerializeField] private ButtonType type;
    
    protected override void Init()
    {
        base.Init();
        // The listener is added after base.Init has deactivated the object, so clicks arrive only
        // once something reactivates it.
        button.onClick.AddListener(OnClickButton);
    }

    private void OnClickButton()
    {
        switch(type)
        {
            case ButtonType.Clear:
                GameState.score = 100;
                controller.play = false;
                controller.SuccessGame();
                break;

            case ButtonType.Fail:
                controller.play = false;
                controller.FailGame();
                break;
        }
    }
}
