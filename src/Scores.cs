/*
 * Holds the best score of each mode in a static instance and stores both as two 32-bit integers in
 * a file under the persistent data path.
 */
using System;using UnityEngine;using System.IO;

[Serializable]
public class Scores {

	Scores() { }

	public static Scores Data = new Scores();

	const string FileName = "/score.data";

	public int classicScore;
	public int arcadeScore;

	public static void Save()
	{
		using (BinaryWriter writer = new BinaryWriter(File.Create(Application.persistentDataPath + FileName)))
		{
			writer.Write(Data.classicScore);
			writer.Write(Data.arcadeScore);
		}
	}

	public static void Load()
	{
		if(File.Exists(Application.persistentDataPath + FileName)) {
			using (BinaryReader reader = new BinaryReader(File.Open(Application.persistentDataPath + FileName, FileMode.Open)))
			{
				// Save writes exactly two Int32 values (8 bytes); a file of any other length is
				// ignored and the current Data kept.
				if (reader.BaseStream.Length == 8)
				{
					// Filling a new instance means Data is replaced only after both values are
					// read.
					Scores loaded = new Scores();
					loaded.classicScore = reader.ReadInt32();
					loaded.arcadeScore = reader.ReadInt32();
					Data = loaded;
				}
			}
		}
	}
}
