using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
	public class CashDisplayScript : MonoBehaviour
	{
		public TMP_Text CashIndicator;
		
		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			
		}

		// Update is called once per frame
		private void Update()
		{
			// Refreshed every frame; the formatting is done by Beautify.
			CashIndicator.text = "$" + GlobalLogic.Instance.Beautify(GlobalLogic.Instance.Game.Cash);
		}
	}
}
