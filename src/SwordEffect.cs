using UnityEngine;
using System;

[System.Serializable]
public class SwordEffect : MonoBehaviour {
	float uvAnimationTileX = 4; //number of columns of the sheet
	float uvAnimationTileY = 3; //number of rows of the sheet
	
	Renderer thisRenderer;
	Material thisMaterial;
	
	[NonSerialized]
	public float duration = 0;
	[NonSerialized]
	public bool attaque = true;
	
	float index;
	float oldIndex;
	float timeStart;
	float uvAnimationTileTotal;
	
	Vector2 size;
	Vector2 offset;
	float posX, posY;
	Color couleur;
	
	bool animate = false;
	
	public virtual void  Awake (){
		thisRenderer = gameObject.GetComponent<Renderer>();
		thisMaterial = thisRenderer.material;
		
		index = 0;
		couleur = Color.white;
		
		// Each frame covers one cell, e.g. 1/4 by 1/3 for a 4 by 3 sheet.
		size = new Vector2(1 / uvAnimationTileX, 1 / uvAnimationTileY);
		
		uvAnimationTileTotal = uvAnimationTileX * uvAnimationTileY;
		
		//change texture scale to tile the texture
		thisMaterial.SetTextureScale("_MainTex", size);
	
		thisRenderer.enabled = false;
	}
	
	public virtual void  FixedUpdate (){
		if(duration > 0){
			if(!animate){
				timeStart = Time.time;
				
				animate = true;
				thisRenderer.enabled = animate;
				
				if (attaque) {
					couleur = Color.yellow;
				}else{
					couleur = Color.blue;
				}
			}
			
			oldIndex = index;
			//splits the index total by the total tiles in x and y, then gets a whole number (no decimal places)
			index = Mathf.Round((Time.time  - timeStart) * (uvAnimationTileTotal/duration)) % uvAnimationTileTotal;
			
			// Fades out, from alpha 1 on frame 0 to 0 on frame 11.
			couleur.a = 1 - (index / (uvAnimationTileTotal-1));
		
			//refresh end animation
			if(oldIndex > index){
				Stop();
			}
		
			if(animate){
				//calculate index offset
				posX = index % uvAnimationTileX;
				posY = (index-posX)/uvAnimationTileX;
				// Rows are counted from the top, while texture offsets start at the bottom, hence
				// 1 - size.y.
				offset = new Vector2(posX * size.x, ( 1 - size.y) - (posY * size.y));
			
				//change material offset with vector and refresh texture
				thisMaterial.SetTextureOffset("_MainTex", offset);
			
				thisMaterial.SetColor("_TintColor", couleur);
			}
		}
	}

	public virtual void  Stop (){
		animate = false;
		thisRenderer.enabled = animate;
		duration = 0;
		index = 0;
	}
}
