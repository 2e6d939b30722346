/*
 * Drives the race HUD: clock and best-time text, the speed bar, and menu or exit buttons chosen by
 * game mode. Either button, or holding Escape, disables the component and opens the pause or exit
 * popup. The component is enabled again when the pause popup hides or the exit question is
 * answered. Confirming exit records the main menu as the target and loads the loading scene.
 */
using UnityEngine;

public class GameMenuController : MonoBehaviourExt {
	[SerializeField] private tk2dUIItem btn_menu;
	[SerializeField] private tk2dUIItem btn_exit;
	[SerializeField] private tk2dTextMesh time;
	[SerializeField] private tk2dTextMesh timeBest;
	[SerializeField] private tk2dUIProgressBar speedBar;

    public float gameTime
    {
        set {
            if (time != null) {
                // Formats minutes, seconds and hundredths. For example, 75.456 gives 1, 15 and
                // (int)7545.6 % 100 = 45, so the text reads "TIME:01:15:45".
                time.text = string.Format("TIME:" + "{0:00}:{1:00}:{2:00}",
                                      (int)(value / 60f),
                                      (int)((value % 60f)),
                                      (int)(value * 100f) % 100);
            }
        }
    }

    public float BestGameTime
    {
        set {
            if (timeBest != null) {
                // Multiplayer has no personal best to show, so the label is hidden.
                if (PlayerAttributes.GameMode == GamePlayMode.Multiplayer)
                {
                    timeBest.gameObject.SetActive(false);
                }
                else
                {
                    timeBest.text = string.Format("MY BEST:" + "{0:00}:{1:00}:{2:00}",
                                          (int)(value / 60f),
                                          (int)((value % 60f)),
                                          (int)(value * 100f) % 100);
                }
            }
        }
    }

    public float speedBarValue
    {
        get {
            return speedBar.Value;
        }
        set {
            speedBar.Value = value;
        }
    }

    private void OnEnable() {
        if (this.btn_menu != null) {
            btn_menu.gameObject.SetActive(PlayerAttributes.GameMode != GamePlayMode.Multiplayer);
            this.btn_menu.OnClickUIItem += this.MenuClick;
        }
        if (this.btn_exit != null) {
            btn_exit.gameObject.SetActive(PlayerAttributes.GameMode == GamePlayMode.Multiplayer);
            this.btn_exit.OnClickUIItem += this.MenuClick;
        }
    }

    private void OnDisable() {
        if (this.btn_menu != null) {
            this.btn_menu.OnClickUIItem -= this.MenuClick;
        }
        if (this.btn_exit != null) {
            this.btn_exit.OnClickUIItem -= this.MenuClick;
        }
    }

    private void Update() {
        // GetKey is true every frame the key is held, but MenuClick disables this component, so
        // Update stops after the first call.
        if (Input.GetKey(KeyCode.Escape)) {
            MenuClick(PlayerAttributes.GameMode == GamePlayMode.Multiplayer ? btn_exit : btn_menu);
        }
    }



    private void MenuClick(tk2dUIItem item) {
        // Disabling the component stops Escape polling, so a second popup cannot open until a
        // callback enables it again.
        this.enabled = false;
        if (item == btn_menu) {
            PopUpBaseController controller = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Pause);
            controller.OnHide += obj =>
            {
                this.enabled = true;
            };
            // Local position becomes (0, 0, -1).
            controller.transform.localPosition = Vector3.back;
        }
        else {
            var exitController = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Exit) as PopUpExit;
            exitController.transform.localPosition = Vector3.back;
            exitController.OnConfirm += (confirmed) =>
            {
                if (confirmed) {
                    // The main menu is recorded as the target scene before the loading scene is
                    // loaded.
                    LoadSceneManager.SceneId = (int)ScenesId.MainMenu;
                    Application.LoadLevel((int)ScenesId.LoadScene);
                }
                this.enabled = true;
            };
        }
    }
}
