/*
 * Shows a UI3DModel inside a RawImage. Init creates a render texture the size of the image and
 * points both the camera and the image at it, so Init must run before the other methods.
 * SetMainModel replaces the current model, parents it under the stage and rebinds the drag
 * handler. ActiveTouch adds or removes a UI3DModelEventInput on the image, which forwards drag
 * deltas to the model's rotation.
 */
using UnityEngine;
using VELNOZO;
using ConfigData;
using UserInput;

namespace VELNOZO
{
public class UI3DModelEventInput : MonoBehaviour, UnityEngine.EventSystems.IDragHandler
{
	public global::UI3DModel _ui3DModel;
	public RectTransform _viewWin;
	
	public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (_ui3DModel!=null)
		{
			_ui3DModel.OnDrag(eventData.delta);
		}
	}
}
	
	public class UIModelStage : VELNOZOWidgetBase
	{
		public Camera _RenderCamera;
		public global::UI3DModel _Model;
		
		private RenderTexture _RenderTex = null;
		private UnityEngine.UI.RawImage _rawImage;
		private UI3DModelEventInput _eventInput;
		private float _modelScale;
		
		public void Init(UnityEngine.UI.RawImage rawImage, float modelScale = 1f)
		{
			_rawImage = rawImage;
			_modelScale = modelScale;
			
			_RenderTex = new RenderTexture((int)rawImage.rectTransform.rect.width, (int)rawImage.rectTransform.rect.height, 24, RenderTextureFormat.ARGB32);
			_RenderCamera.targetTexture = _RenderTex;
			// Matches the camera to the image shape so the model is not stretched, e.g. a 400x200
			// image gives aspect 2.
			_RenderCamera.aspect = rawImage.rectTransform.rect.width / rawImage.rectTransform.rect.height;
			_rawImage.texture = _RenderTex;
		}
		
		public void ActiveTouch(bool active)
		{
			_eventInput = _rawImage.GetComponent<UI3DModelEventInput>();
			
			if (active)
			{
				if (_eventInput==null)
				{
					_eventInput = _rawImage.gameObject.AddComponent<UI3DModelEventInput>();
				}
				_eventInput._ui3DModel = _Model;
				_eventInput._viewWin = _rawImage.GetComponent<RectTransform>();
			}
			else
			{
				if (_eventInput!=null)
				{
					Destroy(_eventInput);
				}
			}
		}
		
		public void SetMainModel(int modelID, bool isPlayer = false)
		{
			if(_Model != null)
			{
				_Model.DestroyModel();
				_Model = null;
			}
			if (isPlayer)
			{
				_Model = global::UI3DModel.createPlayer(0f, _modelScale);
			}
			else
			{
				_Model = global::UI3DModel.create(modelID, 0f, _modelScale);
			}
			// Points an existing drag handler at the new model; otherwise drags would go to the
			// destroyed one.
			if (_eventInput!=null)
			{
				_eventInput._ui3DModel = _Model;
			}
			Transform trans = _Model.transform;
			// Passing false keeps the model's local transform values instead of its world
			// position.
			trans.SetParent(transform, false);
        }

		public void SetWeapon(int fabaoID, int weaponModelID)
		{
			// SetMainModel must have run first, since _Model is used without a check.
			_Model.SwitchWeapon(fabaoID, weaponModelID); 
		}
		
		public void DestroyObj()
		{
			if(this != null)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
