/*
 * Pause overlay that freezes game time and pauses music while it exists. Its two sliders save the
 * music and sound on/off choices to the game data store and keep each pair of open/close buttons
 * in step. Destroying the overlay, from the return button or when the menu button loads another
 * scene, restores normal time scale and resumes music.
 */
using UnityEngine;

/// <summary>
/// 暂停场景控制.
/// </summary>
public class PauseLayerManager : MonoBehaviour
{
		private static PauseLayerManager _shareManager = null;
		/// <summary>
		/// 获取 暂停场景控制 的Single实例.
		/// </summary>
		public static PauseLayerManager ShareManager
		{
				get {
						return _shareManager;
				}
		}

		public SliderBar musicBar;
		public StateButtonManager musicOpenButton;
		public StateButtonManager musicCloseButton;

		public SliderBar soundBar;
		public StateButtonManager soundOpenButton;
		public StateButtonManager soundCloseButton;

		void Awake()
		{
				// Set in Awake and cleared in OnDestroy, so ShareManager is null whenever no pause
				// overlay exists.
				_shareManager = this;

				musicBar.onChange = _onChangeMusic;
				soundBar.onChange = _onChangeSound;
		}

		void OnDestroy()
		{
				_shareManager = null;

				// Undoes the freeze from Start; without it the game would stay stopped after the
				// overlay closes.
				Time.timeScale = 1F;

				// Resuming is skipped if no audio manager instance exists when the overlay is
				// destroyed.
				if(SimpleAudioManager.ShareManager != null)
				{
						SimpleAudioManager.ShareManager.ResumeMusic();
				}
		}

		// Use this for initialization
		void Start()
		{
				Time.timeScale = 0F;

				if(GameDataManager.ShareManager.isMusicOpen())
				{
						// A bar at Left means on and Right means off, the same mapping the change
						// handlers use.
						musicBar.Set(SliderBarState.Left);
				}
				else
				{
						musicBar.Set(SliderBarState.Right);
				}

				if(GameDataManager.ShareManager.isSoundOpen())
				{
						soundBar.Set(SliderBarState.Left);
				}
				else
				{
						soundBar.Set(SliderBarState.Right);
				}

				SimpleAudioManager.ShareManager.PauseMusic();
		}
	
		// Update is called once per frame
		void Update()
		{
	
		}

		public void onReturnGameButton()
		{
				SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/click");

				Destroy(gameObject);
		}

		private void _onChangeMusic(SliderBarState state)
		{
				if(state == SliderBarState.Left)
				{
						// The open and close buttons always get opposite states, 0 on one and 1 on
						// the other.
						musicOpenButton.setState(0);
						musicCloseButton.setState(1);

						GameDataManager.ShareManager.setMusicState(true);
				}
				else
				{
						musicOpenButton.setState(1);
						musicCloseButton.setState(0);

						GameDataManager.ShareManager.setMusicState(false);
				}
		}

		private void _onChangeSound(SliderBarState state)
		{
				if(state == SliderBarState.Left)
				{
						soundOpenButton.setState(0);
						soundCloseButton.setState(1);

						GameDataManager.ShareManager.setSoundState(true);
				}
				else
				{
						soundOpenButton.setState(1);
						soundCloseButton.setState(0);

						GameDataManager.ShareManager.setSoundState(false);
				}
		}

		public void onToMenuClick()
		{
				SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/click");

				// Loading the scene destroys this overlay, so OnDestroy still resets the time
				// scale to 1.
				Application.LoadLevel("MenuScene");
		}
}
