// Stand-in for the JPGEncoder script, written from the game's call: the texture is encoded as a
// JPEG at once, handed on to the StbImageWriteSharp package, so isDone is true when it returns.
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
	readonly byte[] bytes;

	public bool isDone { get; }

	public JPGEncoder(Texture2D texture, float quality)
	{
		var stream = new MemoryStream();
		new ImageWriter().WriteJpg(texture.GetRawTextureData(), texture.width, texture.height, ColorComponents.RedGreenBlueAlpha, stream, (int)quality);
		bytes = stream.ToArray();
		isDone = true;
	}

	public byte[] GetBytes() => bytes;
}
