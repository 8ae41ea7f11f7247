// Stand-in for the iTween asset: Hash, MoveTo, MoveBy and RotateBy. Each tween is an iTween component on
// its target that waits "delay", then moves or turns the target linearly over "time" seconds ("easeType" is
// ignored); "loopType" "pingPong" goes there and back for ever, otherwise the end sends "oncomplete".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { MoveTo, MoveBy, RotateBy }

	Kind kind;
	Hashtable args;
	float delay;
	float time;
	bool pingPong;
	string onComplete;

	float clock;
	bool begun;
	Vector3 startPosition, endPosition;
	Quaternion startRotation;
	Vector3 turn;

	#region Public calls

	/// <summary>Builds the argument table from alternating keys and values.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves the target to the world position x/y/z (a missing axis keeps its value).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveTo);
	}

	/// <summary>Moves the target by the world-space offset x/y/z.</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveBy);
	}

	/// <summary>Turns the target by x/y/z turns (1 = 360 degrees).</summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.RotateBy);
	}

	#endregion

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		// iTween reads its keys whatever their case ("loopType" and "looptype" alike).
		tween.args = new Hashtable();
		foreach (DictionaryEntry entry in args)
			tween.args[entry.Key.ToString().ToLower()] = entry.Value;
		tween.delay = tween.Number("delay", 0);
		tween.time = tween.Number("time", 1);
		object loop = tween.args["looptype"];
		tween.pingPong = loop != null && loop.ToString().ToLower() == "pingpong";
		object complete = tween.args["oncomplete"];
		tween.onComplete = complete != null ? complete.ToString() : null;
	}

	float Number(string key, float fallback)
	{
		object value = args[key];
		return value != null ? System.Convert.ToSingle(value) : fallback;
	}

	void Update()
	{
		clock += Time.deltaTime;
		if (clock < delay)
			return;
		if (!begun)
		{
			Begin();
			begun = true;
		}

		if (time <= 0)
		{
			Finish();
			return;
		}

		if (pingPong)
		{
			// One round trip takes 2 * time; keep the clock within it.
			while (clock - delay >= 2 * time)
				clock -= 2 * time;
			float fraction = (clock - delay) / time;
			Apply(fraction <= 1 ? fraction : 2 - fraction);
			return;
		}

		float done = (clock - delay) / time;
		if (done < 1)
			Apply(done);
		else
			Finish();
	}

	/// <summary>Captures where the target starts and where it is going.</summary>
	void Begin()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
		switch (kind)
		{
		case Kind.MoveTo:
			endPosition = new Vector3(Number("x", startPosition.x), Number("y", startPosition.y), Number("z", startPosition.z));
			break;
		case Kind.MoveBy:
			endPosition = startPosition + new Vector3(Number("x", 0), Number("y", 0), Number("z", 0));
			break;
		case Kind.RotateBy:
			turn = new Vector3(Number("x", 0), Number("y", 0), Number("z", 0)) * 360f;
			break;
		}
	}

	void Apply(float fraction)
	{
		if (kind == Kind.RotateBy)
			transform.rotation = startRotation * Quaternion.Euler(turn.x * fraction, turn.y * fraction, turn.z * fraction);
		else
			transform.position = startPosition + (endPosition - startPosition) * fraction;
	}

	/// <summary>Snaps to the end (or stays there when pingponging with no time), reports and removes itself.</summary>
	void Finish()
	{
		Apply(1);
		if (pingPong)
			return;
		if (!string.IsNullOrEmpty(onComplete))
			gameObject.SendMessage(onComplete);
		Destroy(this);
	}
}
