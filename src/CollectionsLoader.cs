/*
 * Fills the collection panel with the face images of owned coins for one collection. FillDisplay
 * first resets every slot. It then loads each matching coin's texture from
 * "Collections/Faces/<collection>/<name>O" and places it in the slot given by GetCoinPos. It also
 * sets the navigation buttons for the three known collection codes and writes the title.
 * ClearDisplay puts oldImage back into slots 0 to 8 and releases unused assets.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class CollectionsLoader : MonoBehaviour {
	
	public GameObject CollTitleText;
	public GameObject[] PlaceHolderImage;
	
	public GameObject nextCollButton;
	public GameObject prevCollButton;
	
	List<Texture> faceImagesLoaded = new List<Texture>();
	
	public Texture oldImage;

	public void FillDisplay(string collToDisplay) {
		ClearDisplay();
		foreach (string coin in CollectionManager.Instance.CoinsCollected) {
			// Matches by substring, in the same way as IsCollectionComplete. A missing texture
			// leaves its slot showing oldImage.
			if (coin.Contains(collToDisplay)) {
				Texture coinFace = Resources.Load("Collections/Faces/" + CollectionManager.Instance.GetCoinCollection(coin) + "/" + CollectionManager.Instance.GetCoinName(coin)+"O", typeof(Texture)) as Texture;
				if (coinFace) {
					PlaceHolderImage[CollectionManager.Instance.GetCoinPos(coin)].GetComponent<RawImage>().texture = coinFace;
				}
				faceImagesLoaded.Add(coinFace);
			}
		}
		
		if (collToDisplay == "US_01") {
			nextCollButton.SetActive(true);
			prevCollButton.SetActive(false);
		}
		if (collToDisplay == "US_02") {
			nextCollButton.SetActive(true);
			prevCollButton.SetActive(true);
		}
		if (collToDisplay == "US_03") {
			nextCollButton.SetActive(false);
			prevCollButton.SetActive(true);
		}
		
		
		CollTitleText.GetComponent<Text>().text = CollectionManager.Instance.GetCollDisplayTitle(collToDisplay);
	}
	
	public void ClearDisplay() {
		// Touches indices 0 to 8, so PlaceHolderImage needs at least nine entries.
		for (int count = 0 ; count <= 8; count++) {
			PlaceHolderImage[count].GetComponent<RawImage>().texture = oldImage;
		}
		faceImagesLoaded.Clear();
		Resources.UnloadUnusedAssets();
	}
	
}
