/*
 * Lazily created singleton over a SQLite question database in the app's persistent data path. On
 * first construction, if the file is missing there, it is read from the package assets through a
 * jar:file URL, written out, and then opened read-write. For each level, question IDs are taken as
 * a consecutive run from a random start. Full questions are fetched by ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class DataService {

	private SQLite4Unity3d.SQLiteConnection _connection;
	private static DataService _instance;

	private DataService (string databaseName)
	{
		MonoBehaviour.print ("Data service called");
		var completePath = string.Format ("{0}/{1}", Application.persistentDataPath, databaseName);
		Debug.Log ("database path" + completePath);

		// A file already in the persistent path is reused, so DeleteExistDatabase must run first
		// to pick up a new bundled copy.
		if (!File.Exists (completePath)) {
			Debug.Log ("Database not in Persistent path");

			Debug.Log ("Android device");

			//Streaming assets: on Android it is compressed as .jar or .apk, you shouldn't access it
			var loadDb = new WWW ("jar:file://" + Application.dataPath + "!/assets/" + databaseName);
			// Spins until the read finishes, so the constructor returns only after the file is in
			// place.
			while (!loadDb.isDone) {
			}
			// wait until its not done

			System.IO.File.WriteAllBytes (completePath, loadDb.bytes);

			Debug.Log ("Database written");

		}

		this._connection = new SQLite4Unity3d.SQLiteConnection (completePath, SQLite4Unity3d.SQLiteOpenFlags.ReadWrite, false);
		Debug.Log ("Final PATH: " + completePath);
	}

	public static DataService Instance {
		get {
			if (_instance == null) {
				// Every caller shares this one connection to the same file.
				_instance = new DataService ("yes1.mp3");
			}

			return _instance;
		}
	}

	public List<string> GetListQuestionsNumber (int questionNo, int numberQuestions = 100)
	{
		string query = "SELECT id FROM question WHERE q = ?";
	
		// Only the id column is selected, so other fields of each Question keep their defaults.
		List<Question> result = this._connection.Query<Question> (query, questionNo);
		// The start is random in [0, Count - numberQuestions). For example, 250 rows and 100
		// wanted give a start from 0 to 149, so the run ends by row 248.
		int index = UnityEngine.Random.Range (0, result.Count - numberQuestions);
		List<string> list = new List<string> ();
	
		for (int i = index; i < index + numberQuestions; i++) {
			list.Add (result [i].ID);
		}

		return list;
	}

	public Question GetQuestion (string questionID)
	{
		// Returns the default for Question when no row has this ID.
		return this._connection.Table<Question> ().Where (x => x.ID == questionID).FirstOrDefault ();
	}

	public List<List<string>> GetAllListQuestion (int numberQuestions = 100)
	{
		List<List<string>> allListQuestions = new List<List<string>> ();
		// Covers levels 1 to 15, so index 0 of the result holds level 1's IDs.
		for (int i=1; i<16; i++) {
			List<string> listQuestion = GetListQuestionsNumber(i, numberQuestions);
			allListQuestions.Add(listQuestion);
		}
		return allListQuestions;
	}

	public static void DeleteExistDatabase (string databaseName)
	{
		Debug.Log ("delete exist database begin");
		// Uses the same path rule as the constructor.
		var completePath = string.Format ("{0}/{1}", Application.persistentDataPath, databaseName);
		if (File.Exists (completePath)) {
			File.Delete (completePath);
			Debug.Log ("delete exist database: " + completePath);
		}
	}
}
