using UnityEngine;
using System.Collections.Generic;

// Une voiture ou un niveau des menus
[System.Serializable]
public class Item
{
	public string name;
	public Texture texture;
	public int cost;
	public bool igot;
	public int speed;
}

public class GameManager : MonoBehaviour 
{
	public static GameManager me;
	
	// étoiles de chaque niveau, lues à label-1 pour les boutons 1 à 20
	public static int[] levelStars = new int[20];
	
	public int money;
	public List<Item> car = new List<Item>();
	public List<Item> level = new List<Item>();
	public int[] lvl;
	
	public int incar;
	public int inlevel;

	// Le GameManager passe d'une scène à l'autre
	void Awake ()
	{
		me = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// achète tout par le store : seule une réponse payée donne toutes les voitures et tous les niveaux
	public void unibill()
	{
		Unibiller.initiatePurchase("buyall", bought);
	}
	
	void bought(bool paid)
	{
		if(paid == true)
		{
			foreach(Item c in car)
				c.igot = true;
			foreach(Item l in level)
				l.igot = true;
		}
	}
}
