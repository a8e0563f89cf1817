/*
 * Serializable key/value pair, with closed subclasses for fixed type pairs. Each subclass is a
 * named non-generic type that can be used directly in serialized fields and lists.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml.Schema;

[System.Serializable]
public class DictionaryElement<T,Y> {
    public T key;
    public Y value;
}

[System.Serializable]
public class CharacterIntegerElement: DictionaryElement<eCharacters,int> {

}

[System.Serializable]
public class IntegerIntegerElement: DictionaryElement<int, int> {

}

[System.Serializable]
public class WeaponTypeWeaponElement : DictionaryElement<PowerUpType,string> {

}

[System.Serializable]
public class StringAudioClipElement : DictionaryElement<string,AudioClip> {

}

[System.Serializable]
public class StringFloatElement : DictionaryElement<string,float> {

}
