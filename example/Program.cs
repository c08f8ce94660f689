/*
 * Runs the game headlessly: it reads one command per line from standard input, advances the stub
 * engine by frames, and prints a status line after each command. Engine.build builds each scene.
 * Level 0 holds only the splash. Any other level builds the bird, ground, pipe, sound and
 * GameControl objects. It then gives every private SerializeField field of GameControl a new
 * object named after that field. Status and the message commands find objects by those names, so
 * every name they use must exist in the current scene.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Returns the first live object with that name in creation order, or null, so a wrong name fails
// later with a NullReferenceException.
GameObject Find(string name) => GameObject.all.Find(g => g.name == name);

// Engine.Load calls this with the level number after the previous scene has been cleared.
Engine.build = level => {
	if(level == 0){
		new GameObject("Splash").AddComponent<Splash>();
		return;
	}
	GameObject bird = new GameObject("Bird") { tag = "Player" };
	bird.AddComponent<Rigidbody2D>();
	bird.AddComponent<Collider2D>();
	bird.AddComponent<BirdController>();
	GameObject ground = new GameObject("Ground");
	ground.AddComponent<Renderer>();
	ground.AddComponent<GroundMover>().materials = new[] { new Material { name = "day" }, new Material { name = "night" } };
	GameObject pipe = new GameObject("Pipe");
	pipe.AddComponent<PipeControl>();
	pipe.AddComponent<ScorePoint>();
	GameObject sound = new GameObject("Sound");
	sound.AddComponent<AudioSource>();
	// PlaySound takes an index into this array, so this order decides that 0 plays flap, 1 hit and
	// 2 point.
	sound.AddComponent<CYLARIA.Sound.SingleSound>().clips = new[] { new AudioClip { name = "flap" }, new AudioClip { name = "hit" }, new AudioClip { name = "point" } };
	GameControl control = new GameObject("GameControl").AddComponent<GameControl>();
	// Every serialized field must be a GameObject or a Text: a GameObject field gets the bare
	// object and any other field gets a Text component.
	foreach(FieldInfo field in typeof(GameControl).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		if(field.IsDefined(typeof(SerializeField))){
			GameObject target = new GameObject(field.Name);
			field.SetValue(control, field.FieldType == typeof(GameObject) ? target : target.AddComponent<Text>());
		}
};

string Status() {
	string status = $"level {Application.loadedLevel} | timeScale {Time.timeScale}";
	// The splash scene has none of the named objects below, so level 0 reports only the level and
	// time scale.
	if(Application.loadedLevel == 0)
		return status;
	foreach(string name in new[] { "MainMenu", "MainUI", "GameOverMenu" })
		status += $" | {name} {(Find(name).activeSelf ? "on" : "off")}";
	foreach(string name in new[] { "ScoreField", "HighScoreField", "GOScore", "GOHScore" })
		status += $" | {name} {Find(name).GetComponent<Text>().text}";
	Vector2 velocity = Find("Bird").GetComponent<Rigidbody2D>().velocity;
	Material ground = Find("Ground").GetComponent<Renderer>().material;
	return status + $" | Bird {velocity.x},{velocity.y} | Ground {ground.name} {ground.mainTextureOffset.x} | Pipe {Find("Pipe").transform.position.y}";
}

Engine.Load(0);
for(string line; !Engine.quit && (line = Console.ReadLine()) != null;){
	// Commands are "wait seconds", "tap", "key name", or "object message", which sends the message
	// to every component of that object with the bird's Collider2D as its argument.
	string[] words = line.Split(' ');
	// Every command except wait runs exactly one frame, so a key set here is seen by one Update
	// and then cleared by Engine.Frame.
	int frames = 1;
	if(words[0] == "wait")
		frames = (int)Math.Round(float.Parse(words[1]) / 0.02f);
	else if(words[0] == "tap")
		Input.key = "Mouse0";
	else if(words[0] == "key")
		Input.key = words[1];
	else
		Find(words[0]).SendMessage(words[1], Find("Bird").GetComponent<Collider2D>());
	// Once Quit sets Engine.quit, the remaining frames are skipped and the loop stops reading
	// input.
	while(frames-- > 0 && !Engine.quit)
		Engine.Frame();
	Console.WriteLine(Status());
}
Engine.Unload();
