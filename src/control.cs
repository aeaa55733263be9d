/*
 * Turns on-screen EasyButton presses into axis values and scene changes. Holding haut, bas, gauche
 * or droite sets vertical or horizontal to 1 or -1, and releasing that button sets it back to 0.
 * Releasing next or back loads the level or Menu scene. Handlers are attached in OnEnable and
 * removed in both OnDisable and OnDestroy; removing a handler that is not attached leaves a C#
 * event unchanged.
 */
using UnityEngine;

public class control : MonoBehaviour {
	
	
	private GameManager GameManager;
	
	
	
	
    /// <summary>
    /// This class writes only -1, 0 or 1 to these fields.
    /// </summary>
    public float vertical; 
    public float horizontal;
    
    
	// Use this for initialization
	void Start () 
	{
		vertical = 0;
		horizontal = 0;
	}
	

    void OnEnable() {
        EasyButton.On_ButtonDown += On_ButtonDown;
        EasyButton.On_ButtonPress += On_ButtonPress;
        EasyButton.On_ButtonUp += On_ButtonUp;
    }
   

    void OnDisable() {
        EasyButton.On_ButtonDown -= On_ButtonDown;
        EasyButton.On_ButtonPress -= On_ButtonPress;
        EasyButton.On_ButtonUp -= On_ButtonUp;
    }

    void OnDestroy() {
        EasyButton.On_ButtonDown -= On_ButtonDown;
        EasyButton.On_ButtonPress -= On_ButtonPress;
        EasyButton.On_ButtonUp -= On_ButtonUp;
        
    }
   

    void On_ButtonDown(string buttonName)
    {
       
    }
           
    /// <summary>
    /// Sets the axes while a button is held; next and back act only on release in On_ButtonUp.
    /// </summary>
    void On_ButtonPress(string buttonName)
    {
        Debug.Log("ok ");
        if(buttonName == "haut")
		{
        	vertical = 1;
		}
        else if(buttonName == "bas")
		{
        	vertical = -1;
        }
        else if(buttonName == "gauche")
		{
        	horizontal = -1;
        }
        else if(buttonName == "droite")
		{
        	horizontal = 1;
        }else if(buttonName == "next")
	   	{
	   		
			
			
		
                
	   	}else if(buttonName == "back")
	   	{
	   	
	   		
	   }
       
        
    }
    
    
    void On_ButtonUp(string buttonName)
    {
    	// Each release clears only its own axis, so releasing haut while gauche is still held
    	// keeps horizontal at -1.
    	if(buttonName == "haut"){

        	vertical = 0;


   		}else if(buttonName == "bas"){

        	vertical = 0;

   		}else if(buttonName == "gauche")
		{
        
        	horizontal = 0;
        }
        else if(buttonName == "droite")
		{
        	
        	horizontal = 0;
        }else if(buttonName == "next")
	   	{
	   		
			
			
			
                
			Application.LoadLevel("level");
	   	}else if(buttonName == "back"){
	   	
	   	
	   		Application.LoadLevel("Menu");
	   	}
    }
}
