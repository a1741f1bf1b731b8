/*
 * Tracks a character's skin model name. Init looks up skin data by the character's id and the skin
 * id, leaving the name empty if none is found. EquipSkin only reports whether the given data names
 * a different model; it stores nothing.
 */
using UnityEngine;

public class CharSkinController
{
    private CharacterBase _character;
    private string _modelName;

    public CharSkinController()
    {

    }

    public string ModelName
    {
        get { return _modelName; }
    }

    public void Init(CharacterBase character, int skinId = 0)
    {
        _character = character;

        _modelName = string.Empty;
        SkinData data = DataManager.GetSkinDataByID(character.CharacterData.Id, skinId);
        if (data != null)
        {
            _modelName = data.ModelName;
        }
    }

    public bool EquipSkin(SkinData data)
    {
        if (data == null)
        {
            return false;
        }
        if (data.ModelName != _modelName)
        {
            return true;
        }
        return false;
    }
}
