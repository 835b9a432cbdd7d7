/*
 * Loads skin definitions and their sprites once at Start and answers sprite lookups by skin ID and
 * size. Each TextAsset under Resources/Skin is one skin: its name is the skin ID and its text is a
 * comma-separated list of sprite names, the first for the head and the rest forming the body
 * pattern. For every name, sprites with the _s, _m and _l suffixes go into a shared cache, so a
 * name used by several skins loads once. GetHeadSprite and GetBodySprite map an ID to a name, then
 * GetSkinSpriteFromName adds the size suffix and reads the cache.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SkinManager : UnitySingletonPersistent<SkinManager> {
    /// <summary>
    /// Keyed by sprite name plus size suffix; a value can be null when Resources.Load found no
    /// sprite of that name.
    /// </summary>
    Dictionary<string, Sprite> skinSpriteDict;

    /// <summary>
    /// Number of body sprite names per skin, meaning the list length minus the head.
    /// </summary>
    Dictionary<string, int> skinIDLengthDict;
    /// <summary>
    /// Skin ID to its sprite names in file order; index 0 is the head.
    /// </summary>
    Dictionary<string, List<string>> skinIDSpriteNameListDict;

    /// <summary>
    /// Skin IDs in load order, read only by GetRandomSkin.
    /// </summary>
    string[] skinIDs;

    // Use this for initialization
    void Start() {
        // The dictionaries exist only after Start, so a lookup made before it throws.
        skinSpriteDict = new Dictionary<string, Sprite>();
        skinIDLengthDict = new Dictionary<string, int>();
        skinIDSpriteNameListDict = new Dictionary<string, List<string>>();

        LoadSkinSprite();
    }

    /// <summary>
    /// 蛇の頭のスキンスプライトを取る
    /// </summary>
    /// <param name="_skinID"></param>
    /// <returns></returns>
    public Sprite GetHeadSprite(string _skinID, SKINSIZE _skinsize) {
        if (skinIDSpriteNameListDict.ContainsKey(_skinID)) {
            List<string> spriteList = skinIDSpriteNameListDict[_skinID];
            if (spriteList.Count > 0) {
                return GetSkinSpriteFromName(spriteList[0], _skinsize);
            }
        }

        return null;
    }

    /// <summary>
    /// 蛇の体のスキンスプライトを取る
    /// </summary>
    /// <param name="_skinID"></param>
    /// <param name="_bodyNum"></param>
    /// <returns></returns>
    public Sprite GetBodySprite(string _skinID, int _bodyNum, SKINSIZE _skinsize) {
        if (skinIDSpriteNameListDict.ContainsKey(_skinID)) {
            List<string> spriteList = skinIDSpriteNameListDict[_skinID];
            // At least one body name must follow the head.
            if (spriteList.Count > 1) {
                int skinLength = GetSkinLength(_skinID);
                // Body segments cycle through the names after the head: with 3 body names,
                // _bodyNum 0, 1, 2, 3 gives indices 1, 2, 3, 1.
                int index = (_bodyNum % skinLength) + 1;
                if (spriteList.Count > index) {
                    return GetSkinSpriteFromName(spriteList[index], _skinsize);
                }
            }
        }

        return null;
    }

    public string GetRandomSkin() {
        // Random.Range with ints excludes the upper bound, so index runs from 0 to Length-1; at
        // least one skin must have been loaded.
        int index = Random.Range(0, skinIDs.Length);
        return skinIDs[index];
    }

    Sprite GetSkinSpriteFromName(string _skinSpriteName, SKINSIZE _skinsize) {
        // Any size other than Middle or Large, such as Small, uses the _s variant.
        string postfix = "_s";
        if (_skinsize == SKINSIZE.Middle)
            postfix = "_m";
        else if (_skinsize == SKINSIZE.Large)
            postfix = "_l";

        // A missing key means the name appeared in no skin list, so it was never cached.
        if (!skinSpriteDict.ContainsKey(_skinSpriteName + postfix)) {
            Debug.LogError("no this: " + _skinSpriteName + postfix);
            return null;
        }

        return skinSpriteDict[_skinSpriteName + postfix];
    }

    int GetSkinLength(string _skinID) {
        if (!skinIDLengthDict.ContainsKey(_skinID)) {
            Debug.LogError(_skinID + " does not exist.");
            // The fallback of 1 still gives GetBodySprite a valid modulo divisor.
            return 1;
        }

        return skinIDLengthDict[_skinID];
    }

    void LoadSkinSprite() {
        // Each TextAsset in Resources/Skin defines one skin; count is its slot in skinIDs.
        Object[] skinObjects = Resources.LoadAll("Skin", typeof(TextAsset));
        skinIDs = new string[skinObjects.Length];
        int count = -1;
        foreach (Object obj in skinObjects) {
            count++;
            TextAsset text = obj as TextAsset;
            // Two skin assets with the same name would make the Dictionary.Add calls below throw.
            string skinID = text.name;
            skinIDs[count] = skinID;
            string contentText = text.text;

            // Blank entries are dropped, so the length counts the body names kept below.
            string[] spriteNames = contentText.Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
            // Example: "h,b1,b2" yields 3 names and a stored length of 2.
            skinIDLengthDict.Add(skinID, spriteNames.Length - 1);

            List<string> nameList = new List<string>();
            foreach (string spriteName in spriteNames) {
                if (spriteName.Trim() == string.Empty)
                    continue;
                nameList.Add(spriteName.Trim());

                string smallName = spriteName.Trim() + "_s";
                // Skins sharing a sprite name reuse the entry loaded first instead of loading it
                // again.
                if (!skinSpriteDict.ContainsKey(smallName)) {
                    Sprite sprite = Resources.Load<Sprite>(smallName);
                    skinSpriteDict.Add(smallName, sprite);
                }

                string middleName = spriteName.Trim() + "_m";
                if (!skinSpriteDict.ContainsKey(middleName)) {
                    Sprite sprite = Resources.Load<Sprite>(middleName);
                    skinSpriteDict.Add(middleName, sprite);
                }

                string largeName = spriteName.Trim() + "_l";
                if (!skinSpriteDict.ContainsKey(largeName)) {
                    Sprite sprite = Resources.Load<Sprite>(largeName);
                    skinSpriteDict.Add(largeName, sprite);
                }
            }

            skinIDSpriteNameListDict.Add(skinID, nameList);
        }
    }

    void LoadSkinSpriteFromFiles() {
        // Same parsing as LoadSkinSprite, but the lists come from .txt files in a Skin folder
        // relative to the working directory, read as UTF-16; sprites are still loaded from
        // Resources.
        string[] skinFiles = Directory.GetFiles("./Skin", "*.txt");
        skinIDs = new string[skinFiles.Length];
        int count = -1;
        foreach (string f in skinFiles) {
            count++;
            string skinID = Path.GetFileNameWithoutExtension(f);
            skinIDs[count] = skinID;

            string contentText = File.ReadAllText(f, System.Text.Encoding.Unicode);
            string[] spriteNames = contentText.Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
            skinIDLengthDict.Add(skinID, spriteNames.Length - 1);

            List<string> nameList = new List<string>();
            foreach (string spriteName in spriteNames) {
                if (spriteName.Trim() == string.Empty)
                    continue;
                nameList.Add(spriteName.Trim());

                string smallName = spriteName.Trim() + "_s";
                if (!skinSpriteDict.ContainsKey(smallName)) {
                    Sprite sprite = Resources.Load<Sprite>(smallName);
                    skinSpriteDict.Add(smallName, sprite);
                }

                string middleName = spriteName.Trim() + "_m";
                if (!skinSpriteDict.ContainsKey(middleName)) {
                    Sprite sprite = Resources.Load<Sprite>(middleName);
                    skinSpriteDict.Add(middleName, sprite);
                }

                string largeName = spriteName.Trim() + "_l";
                if (!skinSpriteDict.ContainsKey(largeName)) {
                    Sprite sprite = Resources.Load<Sprite>(largeName);
                    skinSpriteDict.Add(largeName, sprite);
                }
            }

            skinIDSpriteNameListDict.Add(skinID, nameList);
        }
    }
}
