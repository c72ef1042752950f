using UnityEngine;
using UnityEngine.UI;

namespace ZentaVia.Games.Belter
{
	public class CargoIndicatorScript : MonoBehaviour
	{
		public Slider CargoIndicator;
		
		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			
		}

		// Update is called once per frame
		private void Update()
		{
			// The slider's range needs to match the scale that Percentage uses.
			CargoIndicator.value = GlobalLogic.Instance.Game.Ship.Cargo.Percentage;
		}
	}
}
