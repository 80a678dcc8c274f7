/*
 * Wraps an Actor to show a character model for UI rendering. create and createPlayer build a
 * GameObject on the "3dModel" layer and load a body, either by id or from the player's avatar
 * attributes together with hair, hat and face. Loading is asynchronous through callbacks.
 * OnMainAssetLoaded moves every child onto the layer, positions and scales the model from its body
 * config, adds a capsule collider and applies the face. OnAttachmentLoaded does the layer pass
 * and, for weapons, removes the other hand's attachment and picks the animator override that
 * SwitchWeapon stored beforehand. OnDrag spins the model about its vertical axis.
 */
using System;
using ConfigData;
using VELNOZO;
using UnityEngine;
using UserInput;

  using  ActorSystem;
  using  GameState;


 public class UI3DModel : MonoBehaviour
{
	int _modelID;
	/// <summary>
	/// -1 means no face to apply once the body loads.
	/// </summary>
	int _faceID = -1;
	/// <summary>
	/// Set by SwitchWeapon before the weapon loads and read later in OnAttachmentLoaded.
	/// </summary>
	int _animatorIndex = -1;
	int _weaponModelID = -1;
	float _scale;
	public float _offSetX;
	Collider _collider;
	Actor _actor;
	
	public float _rotationSpeed = 1f;

	public static UI3DModel create(int modelID, float offSetX = 0, float scale = 1f)
	{
		GameObject modelObj = new GameObject("UIModel");
		modelObj.layer = LayerMask.NameToLayer("3dModel");
		UI3DModel ui3dModel = modelObj.AddComponent<UI3DModel>();
		ui3dModel.Init(modelID, offSetX, scale);
		return ui3dModel;
	}
	
	public static UI3DModel createPlayer(float offSetX = 0, float scale = 1f)
	{
		GameObject modelObj = new GameObject("PetModel");
		modelObj.layer = LayerMask.NameToLayer("3dModel");
		UI3DModel ui3dModel = modelObj.AddComponent<UI3DModel>();
		ui3dModel.InitPlayer(offSetX, scale);
		return ui3dModel;
	}

	public void Init(int modelID, float offSetX, float scale)
	{
		_modelID = modelID;
		_offSetX = offSetX;
		_scale = scale;

		// The Actor is added only once, so calling Init again reuses it without registering the
		// callbacks twice.
		if(_actor == null)
		{
			_actor = this.gameObject.AddComponent<Actor>();
			_actor.SetBodyLoadCallback (OnMainAssetLoaded, OnAttachmentLoaded);
		}

		_actor.LoadMainAsset(_modelID, false);
	}
	
	public void InitPlayer(float offSetX = 0, float scale = 1f)
	{
		var attr = PlayerAvatarModel.Instance().Attributes;
		_modelID = attr.body;
		_offSetX = offSetX;
		_scale = scale;

		if (_actor == null)
		{
			_actor = this.gameObject.AddComponent<Actor>();
			_actor.SetBodyLoadCallback(OnMainAssetLoaded, OnAttachmentLoaded);
		}

		LoadHair(attr.hair);
		_actor.LoadMainAsset(attr.body,  false);
	}

	/// <summary>
	/// hairID packs three values: the low 16 bits are the hair, bits 16-23 the face and bits 24-31
	/// the hat. For example, 0x02050010 gives hair 0x10, face 5 and hat 2.
	/// </summary>
	void LoadHair(uint hairID)
	{
		// decode hair
		var hair = hairID & 0x0000ffff;
		var tmp = hairID >> 16;
		// The face is only stored here; OnMainAssetLoaded applies it after the body exists.
		_faceID =(int)tmp & 0x000000ff;
		tmp = tmp >> 8;
		var hat = tmp & 0x000000ff;

		_actor.LoadAttachment(eBodyParts.HP_HAIR,  (UInt16)(hair), false);
		
		_actor.LoadAttachment(eBodyParts.HP_HAT,  (byte)hat,  false);
		
	}

	public void SwitchWeapon(int fabaoID, int weaponModelID)
	{
		// Asking for the current weapon model again does nothing, so it is not reloaded.
		if (weaponModelID != _weaponModelID)
		{
			_weaponModelID = weaponModelID;
			// fabaoID counts from 1 and the override index from 0, so fabaoID 3 selects index 2.
			_animatorIndex = fabaoID-1;

			// The config is looked up under the left-hand part name. If its HP name is "HP_LH" the
			// weapon goes in the left hand, otherwise in the right.
			var att = ActorModelBuilder.GetAttachmentConfig(ActorModelBuilder.GetPartName(eBodyParts.HP_LH), weaponModelID);
			var eWeaponSlot = eBodyParts.HP_RH;
			if(att!=null)
			{
				var hpName = att.GetHPName();
				if(!String.IsNullOrEmpty(hpName) && String.Compare(hpName,"HP_LH")==0)
				{
					eWeaponSlot = eBodyParts.HP_LH;
				}
			}
			
			_actor.LoadAttachment(eWeaponSlot, weaponModelID, false);
		}
	}

	protected void OnMainAssetLoaded(AttachmentSlot slot, bool changeSkeleton)
	{
		if(slot.HasError)
			return;
        int modelLayer = LayerMask.NameToLayer("3dModel");
		GameObject obj = slot.gameObject;
        obj.layer = modelLayer;
        obj.transform.localScale = Vector3.one;
        Transform[] trans = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = modelLayer;
        }
		
		ConfigData.charModelInfo cfg = ActorModelBuilder.GetBodyConfig(_modelID);
		if(cfg!=null)
		{
			float normalize = 1f;
			// A missing or non-positive ModelNomalize falls back to a scale of 1.
			if(cfg.ModelNomalize>0f)
				normalize = cfg.ModelNomalize;

			var pos = this.transform.position;
			pos.x = _offSetX;
			pos.y = cfg.UIBodyOffset;
			this.transform.position = pos;
			this.transform.localScale = Vector3.one * normalize * _scale;
            this.transform.rotation = Quaternion.identity;
			CapsuleCollider cap = obj.GetComponent<CapsuleCollider>();
			// A collider is added only when the body has none, so an existing one keeps its shape.
			if (cap == null)
			{
				cap = obj.AddComponent<CapsuleCollider>();
				// Bounds values are in hundredths. For example, Bounds[3] = 50 with normalize 2
				// gives a radius of 1.0.
				cap.center = new Vector3((float)cfg.Bounds[0] / 100f * normalize, (float)cfg.Bounds[1] / 100f * normalize, (float)cfg.Bounds[2] / 100f * normalize);
				cap.radius = (float)cfg.Bounds[3] / 100f * normalize;
			}
			_collider = cap;
		}

		if(_faceID!=-1)
		{
			_actor.ChangeFace(_faceID);
		}
	}
	
	protected void OnAttachmentLoaded(AttachmentSlot slot, bool changeSkeleton)
	{
		if(slot.HasError)
			return;
		int modelLayer = LayerMask.NameToLayer("3dModel");
		GameObject mesh = slot.gameObject;
		Transform[] trans = mesh.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = modelLayer;
        }
        // Loading a weapon into one hand removes whatever the other hand holds, so only one weapon
        // shows at a time.
        if (slot.BodyPartID == eBodyParts.HP_LH)
		{
			_actor.RemoveAttachment("HP_RH");
			_actor.SetAnimatorOverrideController(_animatorIndex);
		}
		else if (slot.BodyPartID == eBodyParts.HP_RH)
		{
			_actor.RemoveAttachment("HP_LH");
			_actor.SetAnimatorOverrideController(_animatorIndex);
		}
	}
	
	public void SetModelAction(int	id,bool loop)
	{
		// RunAnimator takes the inverse of loop as its second argument.
		_actor.RunAnimator(id, !loop, 1f);
		return;
	}
	
	public void DestroyModel()
	{
		GameObject.Destroy(this.gameObject);
	}

	//transform the model
    public void OnDrag(Vector2 delta)
	{
        // Horizontal drag distance times _rotationSpeed gives degrees; delta.x 10 at speed 1 turns
        // the model -10 degrees about up.
        this.transform.Rotate(Vector3.up, -delta.x*_rotationSpeed);
    }
}
