/*
 * Stores the high score as one 32-bit integer in a file under the persistent data folder.
 * InitStorage must run first to set the path.
 */
using UnityEngine;
using System.IO;

public class BinaryStorage {
	public int HighScore;
	private string path;

	public void InitStorage() {
		path = Path.Combine(Application.persistentDataPath, "storage.dat");
	}

	public void LoadData() {
		// A missing file leaves HighScore as it was.
		if(File.Exists(path)){
			using(BinaryReader reader = new BinaryReader(File.OpenRead(path)))
				HighScore = reader.ReadInt32();
		}
	}

	public void SaveData() {
		using(BinaryWriter writer = new BinaryWriter(File.Create(path)))
			writer.Write(HighScore);
	}
}
