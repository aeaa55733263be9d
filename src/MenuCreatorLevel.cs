/*
 * Runs a paged level shop with the same flow as the car menu, but over GameManager.me.level, and
 * adds a Best label taken from each entry's speed. Start finds the named scene objects and fills
 * them for page 0. LateUpdate toggles the arrows, cost, buy and Start on every frame, and
 * refreshes the labels only while ready is false. Swipes and arrow taps move page, clear ready and
 * spin select_menu; readybis reopens input when the spin ends. Start records the page, destroys
 * Player-tagged objects and loads one of two level scenes at random.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class MenuCreatorLevel : MonoBehaviour 
{
	public int page = 0;
	/// <summary>
	/// Last valid index into GameManager.me.level.
	/// </summary>
	public int pagecount;
	GameObject bt_droite;
	GameObject bt_gauche;
	
  	private GameManager GameManager;

	public AudioSource son;
	
	GameObject BuyAll;
	GameObject bt_start;
	
	EasyFontTextMesh money;
	EasyFontTextMesh cost;
	EasyFontTextMesh buy;
	EasyFontTextMesh name;
	EasyFontTextMesh speed;
	
	GameObject image;
	
	public bool ready = true;
		
		public bool create = true;
			
	// Use this for initialization
	void Start () 
	{
		pagecount = GameManager.me.level.Count-1;
		bt_start = GameObject.Find("Start");
		BuyAll = GameObject.Find("BuyAll");
		money = GameObject.Find("money").GetComponent<EasyFontTextMesh>();
		cost = GameObject.Find("cost").GetComponent<EasyFontTextMesh>();
		buy = GameObject.Find("buy").GetComponent<EasyFontTextMesh>();
		name = GameObject.Find("name").GetComponent<EasyFontTextMesh>();
		// Unlike the car menu, this one needs a text object named speed in the scene.
		speed = GameObject.Find("speed").GetComponent<EasyFontTextMesh>();
		
		image = GameObject.Find("image");
		
		image.renderer.sharedMaterial.mainTexture = GameManager.me.level[page].texture;
		
		bt_gauche = GameObject.Find(this.gameObject.name+"/gauche");
		bt_droite = GameObject.Find(this.gameObject.name+"/droite");
		
		bt_gauche.SetActive(false);
		
		StartCoroutine(wait());
		StartCoroutine(wait2());
		
		
		money.Text = "" + GameManager.me.money;
		name.Text = GameManager.me.level[page].name;
		speed.Text = "Best :"+GameManager.me.level[page].speed;
		cost.Text = "Cost :"+GameManager.me.level[page].cost;
		
		image.renderer.sharedMaterial.mainTexture = GameManager.me.level[page].texture;
	
	}
	
	 //création du menu
 	 IEnumerator wait2()
	{
			yield return new WaitForSeconds(0.01f);
		if(create == true){
			// Both grids have 10 buttons in 5 columns, 14 wide and 15 high, which makes 2 rows
			// each. The second grid sits 90 units further along x and numbers its buttons from 11.
			createGridMenu(14,15,5,10, -30,21, 0);
			createGridMenu(14,15,5,10, 60,21,10);
		}
		
	}
	
	
	void LateUpdate ()
	{
		
		
		
		
		
		// Refreshing only while ready is false keeps the labels and image matched to page during
		// the spin.
		if(ready == false)
		{
		
		money.Text = "" + GameManager.me.money;
		name.Text = GameManager.me.level[page].name;
		
		
		speed.Text = "Best: "+GameManager.me.level[page].speed;
		cost.Text = "Cost: "+GameManager.me.level[page].cost;
		
		image.renderer.sharedMaterial.mainTexture = GameManager.me.level[page].texture;
		
		}
	
		if(page == 0){
			bt_gauche.SetActive(false);
		}else{
			bt_gauche.SetActive(true);
		}
		if(page == pagecount){
			bt_droite.SetActive(false);
		}else{
			bt_droite.SetActive(true);
		}
		
		
		
		
		
		
		if(GameManager.me.level[page].igot == true){
			
			bt_start.SetActive(true);
			cost.gameObject.SetActive(false);
			buy.gameObject.SetActive(false);
			
			
		}else{
			
			cost.gameObject.SetActive(true);
			bt_start.SetActive(false);
			buy.gameObject.SetActive(true);
		}
		
		
		
		// Relies on the block above: buy is still active only for an unowned level, so it stays
		// shown only if the level is also affordable.
		if(GameManager.me.level[page].cost <= GameManager.me.money && buy.gameObject.activeSelf == true){
			
			buy.gameObject.SetActive(true);
			
		}else{
			
			buy.gameObject.SetActive(false);
			
		}
		
		
	}
	
	
	 //permet de créer les boutons du menu 
 	void createGridMenu(float largeurBT, float hauteurBT, float nbCol , float nbBt ,float bx, float by,float page)
	{
		
		int nbColint = int.Parse(nbCol.ToString());
	
	
		for (int i = 0; i < nbBt; i++) 
		{
		float x = bx+(largeurBT *(i %nbColint));
		// Row by integer division: i = 7 with 5 columns is row 1, so y = 21 - 15 = 6.
		float y = by-(hauteurBT *(i/nbColint));
		
		GameObject plateforme = Instantiate(Resources.Load("BtContainer"), new Vector3(x,y,0),Quaternion.identity) as GameObject;
		float txtS = i+1+page;
		string txtButton = txtS.ToString();
		
		
		// The object must be renamed before the path lookups below, which start from this number.
		plateforme.name = txtButton;
		
		
		TextMesh[] tMeshes = plateforme.GetComponentsInChildren<TextMesh>();
		TextMesh A_LevelText = null;
		foreach (TextMesh tMesh in tMeshes) 
		{
		    // If several children match, the last one found is kept.
		    if (tMesh.gameObject.name.Contains("A_LevelText")) 
		    {
		        A_LevelText = tMesh;
				
		    }
		}
		
		
			GameObject locked = GameObject.Find(txtButton+"/Locked");
			GameObject stars = GameObject.Find(txtButton+"/Stars");
	
	
	
	
				

			locked.SetActive(false);
			
			A_LevelText.gameObject.SetActive(true);
			
			// Button n reads levelStars[n - 1], so the two grids cover indices 0 to 19.
			if(GameManager.levelStars[int.Parse(txtButton)-1] > 0){
				
			}else{
				
				stars.SetActive(false);
			}
		
		
		
		GameObject BGbis = GameObject.Find(txtButton + "/BtBase");
		
		// The base child takes the button number as its name, so a touch on it reports that
		// number.
		BGbis.name = txtButton;
		
		A_LevelText.text = txtButton;
       }
	}
	
		//pour swiper 
	void On_SwipeEnd (Gesture gesture)
	{
	if(ready == true)
		{
	     Debug.Log(""+gesture.swipe);
	
	
	
		if(gesture.swipe.ToString() == "Left")
		{
		
		
			// Swipes stay within 0 to pagecount because of these checks.
			if(page != pagecount)
			{
				page++;
				ready =false;
				hot();
			}
				
		}else if(gesture.swipe.ToString() == "Right"){
			
			if(page != 0)
			{
				page--;
				ready =false;
				hot();
			}
			
					
		}
		}
		
		
		
	}
	
	
	//pour cliker sur les bts
	void On_TouchStart (Gesture gesture)
	{	
		
		
		
		
		
		if (gesture.pickObject != null && ready == true)
		{
			Debug.Log("Gesture"+gesture.pickObject);
			
				
			
			// Arrow taps do not check the range; LateUpdate hides gauche on page 0 and droite on
			// the last page.
			if(gesture.pickObject.name == "droite")
			{
				page++;
					ready =false;
					hot();
					
					
			}else if(gesture.pickObject.name == "gauche"){
				
					page--;
					ready =false;
					hot();
					
					
			}else if(gesture.pickObject.name == "BuyAll"){
				
					
			}else if(gesture.pickObject.name == "buy"){
				
				
				if(son != null)
   					son.Play();
				
				
				// Marks the level owned and deducts its cost, and LateUpdate shows Start on the
				// next frame.
				GameManager.me.level[page].igot = true;
				GameManager.me.money -= GameManager.me.level[page].cost;
				money.Text = "" + GameManager.me.money;
					
			}else if(gesture.pickObject.name == "Start"){
				
				
   				
				if(son != null)
   					son.Play();
   						
   				// Records the chosen level before the scene changes.
   				GameManager.me.inlevel = page;
   				
   				// Destroys every object tagged Player before the new scene loads.
   				GameObject[] myPlayers = GameObject.FindGameObjectsWithTag("Player");
   				for(int i = 0; i < myPlayers.Length; i++)
   				{
   				Destroy(myPlayers[i]);
   				}
   				
   				// Moves this menu object to x -5000 rather than deactivating it.
   				gameObject.transform.position = new Vector3(-5000,0,0);
   				// Random.Range with int arguments excludes the upper bound, so this loads level1
   				// or level2.
   				Application.LoadLevel("level"+Random.Range(1,3));
					
			}else{
				
				Debug.Log("J'ai cliqué on sais pas ou");
					
			}
			}
	}
	
	public void unibill()
	{
	 	GameManager.me.unibill();
	}
	
	
	void hot () 
	{
	
	
	GameObject obj = GameObject.Find("select_menu");		    //GameObject Appliqué
        TweenParms parms = new TweenParms();				    //Ajout d'une nouvelle variable de Tween
	parms.Prop("rotation", new Vector3(0,360,0), true);		//Ajout des paramètres de tween 
        parms.Ease(EaseType.EaseOutQuart);				        //ajout des paramètres de tween
        parms.OnComplete(readybis);					            //on complete on envois le tween ready
	HOTween.To(obj.transform,1.5f,parms);				        //Envois du tween par rapport à l'objet qui à été assingné plus haut
	
	}
	
	void readybis()
	{
		
		
	
	      Debug.Log("read");
		
		ready = true;
	}

	
	/// <summary>
	/// Started from Start, and sets ready after one second.
	/// </summary>
	IEnumerator wait()
	{
        yield return new WaitForSeconds(1);
        ready = true;
    }

}
