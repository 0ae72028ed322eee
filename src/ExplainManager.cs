/*
 * Keeps one model per dinosaur type and switches which one is shown, with a child camera whose
 * target texture other code can read. When the explain feature is off in the global settings,
 * Start deactivates the object and never builds the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplainManager : MonoBehaviour {
	public enum DinosaurType{
		Ankylosaurus,
		Carnotaurus,
		Pteranodon,
		Spinosaurus,
		Stegosaurus,
		Velociraptor,
		
	}
	
	public GameObject ankylosaurus;
	public GameObject carnotaurus;
	public GameObject pteranodon;
	public GameObject spinosaurus;
	public GameObject stegosaurus;
	public GameObject velociraptor;
	public Texture2D blackTexture;
	
	/// <summary>
	/// Works only after Start has found the child camera; before that, or when the object was
	/// disabled, _camera is null.
	/// </summary>
	public RenderTexture renderTexture { get{ return _camera.targetTexture; } }
	
	private Camera _camera;
	private Dictionary< DinosaurType, GameObject > _dinosaurList; 
	
	void Start () {
		GlobalSettings settings = Utility.GetGlobalSettings ();
		if (!settings.isExplainEnabled) {
			gameObject.SetActive (false);
			return;
		}
		
		_dinosaurList = new Dictionary< DinosaurType, GameObject > {
			{ DinosaurType.Ankylosaurus, 	ankylosaurus 	},
			{ DinosaurType.Carnotaurus, 	carnotaurus 	},
			{ DinosaurType.Pteranodon, 		pteranodon 		},
			{ DinosaurType.Spinosaurus, 	spinosaurus 	},
			{ DinosaurType.Stegosaurus, 	stegosaurus 	},
			{ DinosaurType.Velociraptor, 	velociraptor 	}
		};

		_camera = transform.GetComponentInChildren< Camera >();
	}
	
	public void SetActiveDinosaur(bool active, DinosaurType type) {
		if (active) {
			// Activating one type first turns off every other type, so after the call only that
			// type is active; deactivating touches only the given type.
			foreach(var kv in _dinosaurList) {
				if (kv.Key == type) continue;
				if (kv.Value.activeSelf) {
					kv.Value.SetActive(false);
				}
			}
		}
		
		// Start must have built the map first, or this lookup fails on a null dictionary.
		_dinosaurList[ type ].SetActive(active);
	}
	
	public void SetActiveDinosaurAll(bool active) {
		foreach(var kv in _dinosaurList) {
			kv.Value.SetActive(active);
		}
	}
}
