/*
 * Shows a tutorial overlay; tapping its background starts the game through GameManager, after the
 * current game mode shows its in-game UI. Show resets the five-second timer and sets run, and
 * StartGame clears run.
 */
using UnityEngine;
using Zenritix.Unity;
using Control;
using Car;
using Zenritix.Unity.UI;
using jalriNor.Cs;

namespace UI.UIForms
{
    public class FixedTutor : FixedUIForm
    {
        private TimeAcc acc = new TimeAcc(5.0f,true);
        private bool run = false;
        private void StartGame()
        {
            run = false;
            SingletonScript<GameManager>.Instance.currentGameMode.ShowInGameUI();
            SingletonScript<GameManager>.Instance.StartGame();
            
        }

        public override void Show(params object[] messages)
        {
            base.Show(messages);
           
            acc.Reset();
            run = true;
        }

        public override void OnClick(GameObject go)
        {
            switch (go.name)
            {
                case "tutor_bg":
                    StartGame();
                    break;
            }
        }
    }


}
