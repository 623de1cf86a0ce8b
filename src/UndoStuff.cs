/*
 * Records and restores object transforms for undo. UndoManager is a scene singleton whose static
 * events reach every subscribed component. NewUndoStep makes each component push a snapshot to the
 * front of its own list and raises a shared counter. PerformUndo runs only while that counter is
 * above zero, and makes each component pop its newest snapshot. Components subscribe in Start, so
 * they must exist before the first step is recorded to keep their lists in step with the counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrokenCubeUndo : MonoBehaviour {

	List<UndoStepBrokenCube> savedSteps;

    // Use this for initialization
	void Start () {
		savedSteps = new List<UndoStepBrokenCube>();

		// add event handlers
		UndoManager.OnNewUndoStep += SaveCurrentStep;
		UndoManager.OnPerformUndo += PerformUndoStep;
	}

	public void SaveCurrentStep() {
		// The child renderer's enabled flag is stored as halfBroken and the child object's active
		// state as fullBroken. PerformUndoStep restores them with the same pairing.
		savedSteps.Insert (0, new UndoStepBrokenCube (transform.position, transform.rotation, GetComponentInChildren<Renderer>(true).enabled, transform.GetChild(0).gameObject.activeSelf));
	}

	public void PerformUndoStep() {
		// Index 0 always holds the newest snapshot because saves insert at the front, so the list
		// acts as a stack.
		UndoStepBrokenCube step = savedSteps [0];
		savedSteps.Remove(step);

		transform.position = step.position;
		transform.rotation = step.rotation;
		transform.GetChild (0).gameObject.SetActive (step.fullBroken);
		GetComponentInChildren<Renderer> (true).enabled = step.halfBroken;
	}

	void OnDisable() {
		// The events are static and outlive this object, so the handlers are removed here to keep
		// them from being called on a disabled or destroyed component.
		UndoManager.OnNewUndoStep -= SaveCurrentStep;
		UndoManager.OnPerformUndo -= PerformUndoStep;
	}
}

public class DefaultUndo : MonoBehaviour {

	List<UndoStep> savedSteps;

	// Use this for initialization
	void Start () {
		savedSteps = new List<UndoStep>();

		// add event handlers
		UndoManager.OnNewUndoStep += SaveCurrentStep;
		UndoManager.OnPerformUndo += PerformUndoStep;
	}

	public void SaveCurrentStep() {
		savedSteps.Insert (0, new UndoStep (transform.position, transform.rotation, string.Empty, string.Empty));
	}

	public void PerformUndoStep() {
		UndoStep step = savedSteps [0];
		savedSteps.Remove(step);

		transform.position = step.position;
		transform.rotation = step.rotation;
	}

	void OnDisable() {
		UndoManager.OnNewUndoStep -= SaveCurrentStep;
		UndoManager.OnPerformUndo -= PerformUndoStep;
	}
}

public class UndoManager : MonoBehaviour {

	// events added by other classes
	public delegate void UndoManagerEventHandler();
	public static event UndoManagerEventHandler OnNewUndoStep;
	public static event UndoManagerEventHandler OnPerformUndo;

	public int savedSteps = 0;

	static UndoManager instance;

	public static UndoManager Get() {
		return instance;
	}

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public void NewUndoStep() {
		if (OnNewUndoStep != null)
			OnNewUndoStep ();

		savedSteps++;
	}

	public void PerformUndo() {
		// Undo requests made with nothing recorded are ignored, so no pop is triggered from here
		// on an empty list.
		if (savedSteps > 0) {
			if (OnPerformUndo != null)
				OnPerformUndo ();

			savedSteps--;
		}
	}
}

public class UndoStep {
	public Vector3 position;
	public Quaternion rotation;
	public string specialAction;
	public string specialActionValue;

	public UndoStep(Vector3 _position, Quaternion _rotation, string _specialAction, string _specialActionValue) {
		position = _position;
		rotation = _rotation;
		specialAction = _specialAction;
		specialActionValue = _specialActionValue; 
	}
}

public class UndoStepBrokenCube {

	public Vector3 position;
	public Quaternion rotation;
	public bool halfBroken;
	public bool fullBroken;

	public UndoStepBrokenCube(Vector3 _position, Quaternion _rotation, bool _halfBroken, bool _fullBroken) {
		position = _position;
		rotation = _rotation;
		halfBroken = _halfBroken;
		fullBroken = _fullBroken;
	}
}
