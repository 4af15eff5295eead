/*
 * Waits for the user face picture held in BLL and shows it. A coroutine polls once a second until
 * BLL.State_UserFace is 2, then decodes BLL.userface into a sprite for both this object's Image
 * and UserMInImage. isLoaed ends the loop after a load, empty data or a decode error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetUserImage : MonoBehaviour
{
    public Image UserMInImage;
    public bool isLoaed = false;
    // Start is called before the first frame update
    void Start()
    {
        isLoaed = false;
        StartCoroutine(SetImage());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator SetImage()
    {

        while (!isLoaed)
        {
            yield return new WaitForSeconds(1);
            if (BLL.State_UserFace == 2)

            {
                try
                {
                    if (BLL.userface == null || BLL.userface.Length == 0)
                    {
                        isLoaed = true;
                        yield break;
                    }
                    Image image = this.GetComponent<Image>();
                    Texture2D texture = new Texture2D(400, 400);
                    // LoadImage replaces the 400x400 placeholder size with the decoded image's own
                    // size, so the sprite rectangle covers the whole picture.
                    texture.LoadImage(BLL.userface);
                    image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    UserMInImage.sprite = image.sprite;
                    isLoaed = true;
                }
                catch (Exception ex)
                {
                    isLoaed = true;
                    Debug.LogError(ex);
                }

            }
            else
            {
                // Polls that find the picture not ready wait this extra second too, so they come
                // about two seconds apart.
                yield return new WaitForSeconds(1);
            }
        }

    }
}
