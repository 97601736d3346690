/*
 * Serializable holder for the texture list that GameControl writes to JSON and reads back.
 */
using System;

[Serializable]
internal class QubrixData
{
    public string[] textures;
}
