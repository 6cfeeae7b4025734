/*
 * Maps a name to a sprite through two parallel arrays matched by index, logging and returning null
 * when the name has no sprite.
 */
using UnityEngine;
using System;

public class SpriteImport : MonoBehaviour {
    public Sprite[] m_Sprites;
    public string[] m_Names;
    private int _index;

    public Sprite GetSprite( string name ) {
        _index = Array.IndexOf( m_Names, name );

        if( _index == -1 || _index >= m_Sprites.Length ) {
            Debug.Log( string.Format( "NotFound {0}", name ) );
            return null;
        }

        return m_Sprites[_index];
    }
}
