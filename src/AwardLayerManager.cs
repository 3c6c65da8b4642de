/*
 * Runs a reward popup: on start it notifies the native host with BoxAwardShow and pauses the game
 * by setting timeScale to 0. The first yes click grants a rocket item or, if the rocket id is not
 * positive, levels up a tech item; it then shows the reward's sprite, calls payCoin(500) and sends
 * BoxAwardSuccess. A later yes click, or any no click, restores timeScale to 1 and destroys the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardLayerManager : MonoBehaviour 
{
    public RectTransform light;
    public Image image;
    public Sprite[] techSprites;

    public bool _hasGet = false;

	void Start () 
    {
        DeliverManager.ShareManager.SendMsg(Msg.BoxAwardShow);
        Time.timeScale = 0f;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The rotation is a fixed 2 degrees per frame and is not scaled by deltaTime, so the light
        // keeps spinning while timeScale is 0.
        light.Rotate(new Vector3(0f, 0f, 2f));
	}

    public void clickYes() 
    {
        if (_hasGet)
        {
            Time.timeScale = 1f;
            Destroy(gameObject);
        }
        else 
        {
            RocketItemInfo rInfo = CreatorManager.ShareManager._willGetRocketItemInfo;
            // The id is incremented before the check. For example, 2 becomes 3 and loads
            // rocket_<type>_3, while an id of -1 or lower stays non-positive and falls through to
            // the tech reward.
            rInfo.id += 1;

            if (rInfo.id > 0)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/RocketItems/rocket_" + rInfo.itemType.ToString().ToLower() + "_" + rInfo.id)) as GameObject;
                image.sprite = obj.GetComponent<SpriteRenderer>().sprite;
                image.rectTransform.sizeDelta = new Vector2(image.sprite.rect.width, image.sprite.rect.height);

                //添加道具
                GameDataManager.ShareManager.AddRocketItem(rInfo);
                GameDataManager.ShareManager.payCoin(500);
                _hasGet = true;

                DeliverManager.ShareManager.SendMsg(Msg.BoxAwardSuccess);
            }
            else
            {
                TechItemInfo ti = CreatorManager.ShareManager._willGetTechInfo;
                ti.level += 1;

                // If the tech id is not positive, nothing is granted and _hasGet stays false, so
                // the next yes click tries again.
                if (ti.id > 0)
                {
                    image.sprite = techSprites[ti.id - 1];
                    image.rectTransform.sizeDelta = new Vector2(image.sprite.rect.width, image.sprite.rect.height);

                    //LevelUp科技
                    GameDataManager.ShareManager.levelUpTechItem(ti.id);
                    Debug.LogWarning(">>>>>>>>>>>>>> LevelUpTech");
                    Debug.Log(ti.id);
                    _hasGet = true;
                    GameDataManager.ShareManager.payCoin(500);
                    DeliverManager.ShareManager.SendMsg(Msg.BoxAwardSuccess);
                }
            }
        }
    }
    public void clickNo()
    {
        Time.timeScale = 1f;
        Destroy(gameObject);
    }
}
