using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结果场景.
/// </summary>
public class ResultLayerManager : MonoBehaviour
{
		public Text timeValue;
		public Text heightValue;
		public Text getCoinValue;
		public Text diamondValue;
		public Text totoalCoinValue;

		/// <summary>
		/// Set the specified timeSec, height, getCoin, diamond and totalCoin.
		/// </summary>
		/// <param name="timeSec">Time Sec.</param>
		/// <param name="height">Height.</param>
		/// <param name="getCoin">Get Coin.</param>
		/// <param name="diamond">Diamond.</param>
		/// <param name="totalCoin">Total Coin.</param>
		public void Set(int timeSec, int height, int getCoin, int diamond, int totalCoin)
		{
				timeValue.text = _getTimeStr(timeSec);
				heightValue.text = height.ToString();
				getCoinValue.text = getCoin.ToString();
				diamondValue.text = diamond.ToString();
				totoalCoinValue.text = totalCoin.ToString();
		}

		/// <summary>
		/// 确认按钮点击.
		/// </summary>
		public void onButtonClick()
		{
				// The scene changes only once the fade has finished.
				FadeManager.ShareManager.onFadeEnd = _toRocketCenterScene;
				FadeManager.ShareManager.FadeIn();
		}

		private void _toRocketCenterScene()
		{
				Application.LoadLevel("RocketCenterScene");
		}

		/// <summary>
		/// 把总得时间转为 分:秒 的格式.
		/// </summary>
		/// <returns>The time string.</returns>
		/// <param name="timeSec">Time sec.</param>
		public string _getTimeStr(int timeSec)
		{
				// Example: 125 s gives min 2 and sec 5, shown as "02:05".
				var min = timeSec / 60;
				var sec = timeSec - min * 60;

				// Single digits get a leading zero; minutes above 99 print in full, e.g. 6000 s
				// gives "100:00".
				var minStr = min >= 10 ? min.ToString() : "0" + min;
				var secStr = sec >= 10 ? sec.ToString() : "0" + sec;

				return minStr + ":" + secStr;
		}
}
