using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZentaVia.Games.Belter
{
	public class ButtonScript : MonoBehaviour
	{
		public ButtonTypes Type;
		public TMP_Text ButtonText;
		public Button Button;
		
		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			Button.onClick.AddListener(Button_OnClick);
		}

		/// <summary>
		/// A new game builds its state before the load scene starts; Continue loads the existing
		/// game without resetting it.
		/// </summary>
		private void Button_OnClick()
		{
			switch (Type)
			{
				case ButtonTypes.NewGameButton:
					GlobalLogic.Instance.NewGame();
					SceneManager.LoadSceneAsync("LoadScene");
					break;
				case ButtonTypes.ContinueGameButton:
					SceneManager.LoadSceneAsync("LoadingGameScene");
					break;
				case ButtonTypes.SettingsButton:
					break;
				case ButtonTypes.QuitGameButton:
					Application.Quit();
					break;
			}
		}

		// Update is called once per frame
		private void Update()
		{
			switch (Type)
			{
				case ButtonTypes.ContinueGameButton:
					// Rechecked every frame, so Continue turns on as soon as a game exists.
					Button.interactable = GlobalLogic.Instance.GameExists;
					break;
			}
		}
	}
}
