/*
 * On release, saves a wallpaper image sized for the screen to the photo album, records the
 * wallpaper number in PlayerPrefs, and completes an achievement once all three wallpapers have
 * been saved. done_w makes the button one-shot: after the first release, Update ignores input
 * until Start runs again.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class button_save_wallpaper : MonoBehaviour
    {
    public GameObject hitObject;
    public PackedSprite sprite;


    public int wallpaper_number;

    private bool done_w;


    public button_save_wallpaper()
        {
        }
    
        public virtual void Start()
        {
        done_w = false;
    }
        
        public virtual void Update()
        {
        if(!done_w) {
			int buttonState = ButtonUtil.State(hitObject);
			if (buttonState == ButtonUtil.BUTTON_PRESSED)
			{
				sprite.StopAnim();
				sprite.PlayAnim("Push");
			} else if (buttonState == ButtonUtil.BUTTON_ABORTED)
			{
				sprite.StopAnim();
				sprite.PlayAnim("Unpush");
			} else if (buttonState == ButtonUtil.BUTTON_RELEASED)
			{
				
				done_w = true;
				sprite.StopAnim();
				sprite.PlayAnim("Unpush2");
				
				string res = string.Empty;
            	// The camera width picks the size: up to 480 pixels gives 320x480, up to 960 gives
            	// 640x960, and anything wider gives 1024x1024.
            	if (!(Camera.main.pixelWidth > 480))
            	{
                	res = "320x480";
            	} else if (!(Camera.main.pixelWidth > 960))
           	 {
               		 res = "640x960";
            	}
            	else
           	 {
                	res = "1024x1024";
           	 }
				
				// Example: wallpaper_number 2 on a camera 640 pixels wide yields a name ending in
				// "2_640x960.jpg".
				var fileName = RuntimeServices.op_Addition(
				RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(
				"mooniacs_wallpaper", wallpaper_number.ToString()), "_"), res), ".jpg");
				
				
				BjjSystemUtils.SaveImageToPhotoAlbum(fileName);
				
				
				// A number other than 1, 2 or 3 still saves an image but sets no flag.
				if (wallpaper_number == 1) {
					PlayerPrefs.SetInt("Wallpaper1",1);
				}
				if (wallpaper_number == 2) {
					PlayerPrefs.SetInt("Wallpaper2",1);
				}
				if (wallpaper_number == 3) {
					PlayerPrefs.SetInt("Wallpaper3",1);
				}
				
				int wallpaper1 = PlayerPrefs.GetInt("Wallpaper1");
				int wallpaper2 = PlayerPrefs.GetInt("Wallpaper2");
				int wallpaper3 = PlayerPrefs.GetInt("Wallpaper3");
				
				
				// Each flag is 1 once saved and 0 if never set, so the sum reaches 3 only when all
				// three have been saved; checked throws on overflow.
				if (checked(wallpaper1 + wallpaper2 + wallpaper3) == 3) {
					if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(14);
				} 
				
			}
        }
    }
    
        public virtual void Main()
        {
        }
    }
