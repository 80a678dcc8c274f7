/*
 * Builds and updates one display character under a parent transform for the 3D UI. The constructor
 * stores its settings, then calls CreatActor. CreatActor makes a holder object named after the
 * index and loads the model through an Actor component. Animation, layer, position, rotation and
 * scale are applied only in the callback once the body has loaded. RefreshData replaces the
 * settings and loads again.
 */
using UnityEngine;


//角色展示类
public class UIStageActor
{
	public Transform actor_root;
	protected int _index;
	protected Transform _parent_root;
	/// <summary>
	/// Holds the model ID from the last CreatActor call, so repeated calls with the same ID do
	/// nothing; -1 means nothing has been loaded yet.
	/// </summary>
	private int _lastmodelID = -1;
	protected ActorSystem.Actor _actor;
	protected float _size;
	protected Quaternion _rotation;
	#region 摄像机
	protected FollowCamera _FollowCamera;
	#endregion

	protected Vector3 _orgPosition;
	protected float _scale;

	protected int _modelID = -1;
	protected int _animationID = -1;
	protected Vector3 _pos = Vector3.zero;

	public UIStageActor(int index, Transform parent, FollowCamera mFollowCamera, int modelID, Vector3 pos, float scale, int animationID, Quaternion rotation)
	{
		Init(index, parent, mFollowCamera, modelID, pos, scale, animationID, rotation);
		CreatActor();
	}
	
	protected void Init(int index, Transform parent, FollowCamera mFollowCamera, int modelID, Vector3 pos, float scale, int animationID, Quaternion rotation)
	{
		_index = index;
		_parent_root = parent;
		_FollowCamera = mFollowCamera;
		_modelID = modelID;
		_pos = pos;
		_animationID = animationID;
		_rotation = rotation;
		_scale = scale;
	}

	public void RefreshData(int modelID, float scale, int animationID)
	{
		_scale = scale;
		_modelID = modelID;
		_animationID = animationID;
		CreatActor();
	}

	public void CreatActor()
	{
		if (actor_root == null)
		{
			string actorName = "ActorTransform_" + _index;
			GameObject actorObj = new GameObject(actorName);
			actor_root = actorObj.transform;
			actor_root.transform.SetParent(_parent_root);
		}
		// When the model ID is unchanged, the new scale and animation from RefreshData are stored
		// but not applied.
		if (_modelID == _lastmodelID)
			return;
		if (_modelID != -1)
		{
			_actor = actor_root.gameObject.GetComponent<ActorSystem.Actor>() ?? actor_root.gameObject.AddComponent<ActorSystem.Actor>();
			_actor.SetBodyLoadCallback(OnMainAssetLoaded, null);
			_actor.LoadMainAsset(_modelID, false);
		}
		else
		{
			// Destroying the holder makes actor_root compare equal to null, so a later call with a
			// real ID builds a fresh holder.
			Object.DestroyImmediate(actor_root.gameObject);
			_actor = null;
		}
		_lastmodelID = _modelID;
	}

	protected void OnMainAssetLoaded(ActorSystem.AttachmentSlot slot, bool changeSkeleton)
	{

		if (_actor != null)
		{
			if (_animationID > 0)
				_actor.SetAnimator(_animationID, false);

			int layerMask = SceneDefault.LAYER_3DGUI;
			_actor.SetLayerMask(layerMask);

			this.actor_root.gameObject.transform.localPosition = _pos;

			this.actor_root.gameObject.transform.localRotation = _rotation;
			this._actor.gameObject.transform.localScale = (Vector3.one * _scale);
		}
	}
	//加载武器和翅膀
	public void LoadAttachment(int part, int partid)
	{
		if (_actor != null)
		{
			// part is cast straight to eBodyParts, so it must be a value of that enum.
			_actor.LoadAttachment((ActorSystem.eBodyParts)part, partid);
		}
	}

	public int CheckActor(int instanceId)
	{
		// Lets a caller map a hit object's instance ID back to this stage's index, with -1 meaning
		// no match.
		if (actor_root != null && instanceId == actor_root.gameObject.GetInstanceID())
		{
			return _index;
		}
		else
		{
			return -1;
		}
	}

}
