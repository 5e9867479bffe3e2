/*
 * Restores and sells skins: at start it reads the bought list and the equipped pair from
 * PlayerPrefs, marks matching entries of skins as bought, equips them on Player.main, places two
 * check markers and then hides the shop. Buy handles a tapped skin texture, either equipping an
 * owned skin or paying for a new one. Each change goes through SaveSkins. The prefs string and the
 * two current names are the state shared by Start, Buy and SaveSkins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
//Скин.. Figure quad
public class Skin
{
    public Sprite tex;
    public int price = 0;
    public DrawTexture obj;
    public GameObject obj2;
    public DrawText priceobj;
    [HideInInspector]
    public bool isBuyed = false;
    public enum type
    {
        player,
        trail
    }
    //Этот тип
    public type Type;
    public string uniqueName;
}


public class Shop : MonoBehaviour
{
    public Skin[] skins;
    /// <summary>
    /// check1 marks the equipped player skin and check2 the trail skin, each moved onto that skin's
    /// obj.
    /// </summary>
    public Transform check1, check2;
    string currPlayerSkin = string.Empty, currTrailSkin = string.Empty;
    /// <summary>
    /// Semicolon-terminated list of bought names, like red;blue;, rebuilt by Start and appended to
    /// by Buy.
    /// </summary>
    string prefs = string.Empty;
    void Start()
    {
        //если ключ сохранения не найден, объект не нужен на сцене
        if (!PlayerPrefs.HasKey("shop"))
        {
            // With no saved key Start stops here, so prefs stays empty and no current skin is
            // restored.
            gameObject.SetActive(false);
            return;
        }

        //prefes - для сохранения купленных скинов
        //если такой ключ найден
        prefs = PlayerPrefs.GetString("shop");
        string tempprefs = string.Empty;
        //Создаём экземпляр класса, который сохранит в List
        List<string> tempList = new List<string>();
        tempList.AddRange(prefs.Split(';'));
        //В цикле берём всё
        for (int i = 0; i < tempList.Count; i++)
        {
            //и сравниваем, если какое-то уже куплено
            if (tempList[i] != null && tempList[i].Length > 0)
            {
                Skin skin = findByName(tempList[i]);
                if (skin == null)
                {
                    continue;
                }
                // Only names that still match a skin are kept: from red;;blue;old with no skin
                // named old, prefs becomes red;blue;, so unknown names drop out on the next save.
                tempprefs += tempList[i] + ";";
                //скрывает цену
                skin.priceobj.gameObject.SetActive(false);
                //купили
                skin.isBuyed = true;
            }
        }
        //Усё обновляем
        prefs = tempprefs;

        if (PlayerPrefs.HasKey("currSkin"))
        {
            // Stored as trail,player, the same order SaveSkins writes; with only one part just the
            // trail name is set.
            string[] currSkins = PlayerPrefs.GetString("currSkin").Split(',');
            if (currSkins.Length > 0)
            {
                currTrailSkin = currSkins[0];
                if (currSkins.Length > 1)
                {
                    currPlayerSkin = currSkins[1];
                }
            }

            if (findByName(currPlayerSkin) != null)
            {
                check1.position = findByName(currPlayerSkin).obj.transform.position;

                Player.main.SetSkin(findByName(currPlayerSkin));
            }
            else
            {
                check1.gameObject.SetActive(false);
            }

            if (findByName(currTrailSkin) != null)
            {
                check2.position = findByName(currTrailSkin).obj.transform.position;

                Player.main.SetSkin(findByName(currTrailSkin));
            }
            else
            {
                check2.gameObject.SetActive(false);
            }
        }
        // The shop is hidden after setup whether or not a current skin was saved.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Linear scan where the first skin with that name wins and null means no match.
    /// </summary>
    private Skin findByName(string nam)
    {
        foreach (Skin s in skins)
        {
            if (s.uniqueName == nam) { return s; }
        }
        return null;
    }

    /// <summary>
    /// Every skin whose obj is t is handled: an owned one is just equipped, an unowned one is paid
    /// for through Player.main.Buy, and either success saves.
    /// </summary>
    void Buy(DrawTexture t)
    {
        int count = 0;
        foreach (Skin skin in skins)
        {
            //если obj скина = t, то
            if (skin.obj == t)
            {
                //если моделька куплена, то
                if (skin.isBuyed)
                {
                    //наделяет игрока этой моделью
                    Player.main.SetSkin(skin);
                    if (skin.Type == Skin.type.player)
                    {
                        currPlayerSkin = skin.uniqueName;
                        check1.gameObject.SetActive(true);
                        check1.position = findByName(currPlayerSkin).obj.transform.position;
                    }
                    else
                    {
                        currTrailSkin = skin.uniqueName;
                        check2.gameObject.SetActive(true);
                        check2.position = findByName(currTrailSkin).obj.transform.position;
                    }
                    SaveSkins();
                }
                else if (Player.main.Buy(skin.price))
                {
                    skin.isBuyed = true;
                    skin.priceobj.gameObject.SetActive(false);

                    Player.main.SetSkin(skin);
                    // Appending here before SaveSkins keeps the saved list in step with isBuyed.
                    prefs += skin.uniqueName + ";";

                    if (skin.Type == Skin.type.player)
                    {
                        currPlayerSkin = skin.uniqueName;
                        check1.gameObject.SetActive(true);
                        check1.position = findByName(currPlayerSkin).obj.transform.position;
                    }
                    else
                    {
                        currTrailSkin = skin.uniqueName;
                        check2.gameObject.SetActive(true);
                        check2.position = findByName(currTrailSkin).obj.transform.position;
                    }
                    SaveSkins();
                }
                else
                {
                    Debug.Log("Can't buy, " + skin.price + " coins needed");
                }
            }
            //На всякий-всякий
            count += 1;
        }
    }
    //save всё
    void SaveSkins()
    {
        PlayerPrefs.SetString("shop", prefs);

        // Trail first, then player, matching the split in Start.
        PlayerPrefs.SetString("currSkin", currTrailSkin + "," + currPlayerSkin);
    }
}
