/*
 * Builds and drives a runtime graphics-settings panel. A button found under this object loads the
 * panel prefab on its first click and re-shows it on later clicks. Once the prefab is loaded,
 * initUI fills the dropdowns, hooks the dropdowns and toggles to OnDropChanged or OnValueChanged,
 * switches to the highest quality level and mirrors QualitySettings back into the controls through
 * ApplySettings. The resolution toggle swaps between the screen size captured in Awake and a
 * cached, smaller size, which OnApplicationPause reapplies when the app resumes.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace CustomShaders
{
	public class Quality : MonoBehaviour
	{

		Text mShowText = null;
		int currentIndex;
		/// <summary>
		/// Screen size captured in Awake; it is restored whenever the downscaled resolution is off.
		/// </summary>
		int defaultWidth;
		int defaultHeight;
		/// <summary>
		/// Downscaled size, computed once by setDesignContentScale. Zero means either not computed
		/// yet or no smaller size applies, and both the toggle and resume code then fall back to
		/// the default size.
		/// </summary>
		int scaleWidth;
		int scaleHeight;
		public GameObject qualityGo;

		Dropdown total = null;
		Dropdown bone = null;
		Dropdown vsny = null;
		Dropdown tex = null;
		Toggle anisotropicFiltering;
		Toggle antiAliasing;
		Toggle billboardsFaceCameraPosition;
		Toggle softParticles;
		Toggle resolution;
		Slider lodbias;
		static UnityEngine.Events.UnityAction<float> tv;
		public Quality()
		{

		}

		public void Awake()
		{
			// The first click loads the panel asynchronously; later clicks only reactivate the
			// instance held in qualityGo.
			Button btn = this.transform.Find("Quality/Button").GetComponent<Button>();
			btn.onClick.AddListener(() =>
			{
				if (qualityGo == null)
				{
					Init();
				}
				else
				{
					qualityGo.gameObject.SetActive(true);
				}
			});

			defaultWidth = Screen.currentResolution.width;
			defaultHeight = Screen.currentResolution.height;

			// Keeps this component alive across scene loads, so the captured default size and the
			// cached scale survive.
			DontDestroyOnLoad(this);
		}

		public void Init()
		{

			// The loaded object arrives in OnLoaded, and qualityGo stays null until then.
			Loaders.AssetLoader.LoadAssetAsGameObject(null, "ui/windows/layout/story/quality.ab", null,
				false, 1, OnLoaded, null, AssetBundleBuilder.eABLoadPriority.eMid);

		}

		private void OnLoaded(object[] args, GameObject go, Loaders.IAssetRef assetRef)
		{

			qualityGo = CloneUtility.CloneGameObject(go, assetRef, Vector3.zero, Quaternion.identity);
			qualityGo.name = "ShowQuality";
			mShowText = qualityGo.transform.Find("Quality/text1").GetComponent<Text>();



			initUI(qualityGo);


		}

		void initUI(GameObject go)
		{
			mShowText = go.transform.Find("Quality/text1").GetComponent<Text>();
			qualityGo.name = "testQuality";
			Button Close = go.transform.Find("Quality/Close").GetComponent<Button>();
			Close.onClick.AddListener(() =>
			{
				qualityGo.gameObject.SetActive(false);
			});


			bone = go.transform.Find("Quality/Drop/bone").GetComponent<Dropdown>();
			bone.options.Clear();
			bone.options.Add(new Dropdown.OptionData("1根"));
			bone.options.Add(new Dropdown.OptionData("2根"));
			bone.options.Add(new Dropdown.OptionData("4根"));

			bone.onValueChanged.AddListener((int index) =>
			{
				OnDropChanged(bone.gameObject, index);
			});

			tex = go.transform.Find("Quality/Drop/texture").GetComponent<Dropdown>();
			tex.options.Clear();
			tex.options.Add(new Dropdown.OptionData("全分辨率"));
			tex.options.Add(new Dropdown.OptionData("1/2分辨率"));
			tex.options.Add(new Dropdown.OptionData("1/4分辨率"));
			tex.options.Add(new Dropdown.OptionData("1/8分辨率"));

			tex.onValueChanged.AddListener((int index) =>
			{
				OnDropChanged(tex.gameObject, index);
			});

			// total
			total = go.transform.Find("Quality/Drop/total").GetComponent<Dropdown>();
			total.options.Clear();
			var types = QualitySettings.names;
			for (var i = 0; i < types.Length; i++)
			{
				total.options.Add(new Dropdown.OptionData(types[i]));
			}

			total.onValueChanged.AddListener((int index) =>
			{
				OnDropChanged(total.gameObject, index);
			});

			// vsny
			vsny = go.transform.Find("Quality/Drop/vsny").GetComponent<Dropdown>();
			vsny.options.Clear();
			vsny.options.Add(new Dropdown.OptionData("垂直同步关"));
			vsny.options.Add(new Dropdown.OptionData("VBlank"));
			vsny.options.Add(new Dropdown.OptionData("Second VBlank"));

			vsny.onValueChanged.AddListener((int index) =>
			{
				OnDropChanged(vsny.gameObject, index);
			});

			//toggle
			anisotropicFiltering = go.transform.Find("Quality/toggle/anisotropicFiltering").GetComponent<Toggle>();
			anisotropicFiltering.onValueChanged.AddListener((bool ison) =>
			{
				OnValueChanged(anisotropicFiltering.gameObject, ison);
			});

			antiAliasing = go.transform.Find("Quality/toggle/antiAliasing").GetComponent<Toggle>();
			antiAliasing.onValueChanged.AddListener((bool ison) =>
			{
				OnValueChanged(antiAliasing.gameObject, ison);
			});

			billboardsFaceCameraPosition = go.transform.Find("Quality/toggle/billboardsFaceCameraPosition").GetComponent<Toggle>();
			billboardsFaceCameraPosition.onValueChanged.AddListener((bool ison) =>
			{
				OnValueChanged(billboardsFaceCameraPosition.gameObject, ison);
			});

			softParticles = go.transform.Find("Quality/toggle/softParticles").GetComponent<Toggle>();
			softParticles.onValueChanged.AddListener((bool ison) =>
			{
				OnValueChanged(softParticles.gameObject, ison);
			});

			lodbias = go.transform.Find("Quality/Drop/Slider").GetComponent<Slider>();
			lodbias.onValueChanged.AddListener((float t) =>
			{
				QualitySettings.lodBias = t;
			});

			resolution = go.transform.Find("Quality/toggle/resolution").GetComponent<Toggle>();
			resolution.onValueChanged.AddListener((bool ison) =>
			{
				OnValueChanged(resolution.gameObject, ison);
			});

			// Starts on the last entry of QualitySettings.names, then pulls the resulting settings
			// into the controls so they show real values.
			QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);
			ApplySettings();

			resolution.isOn = false;
		}


		public void OnClickBtn()
		{
			var types = QualitySettings.names;
			// Steps through the levels in a cycle: with six levels, index 5 advances to 6 and
			// wraps to 0. currentIndex is kept apart from the total dropdown's value.
			currentIndex++;
			if (currentIndex >= types.Length)
			{
				currentIndex = 0;
			}
			QualitySettings.SetQualityLevel(currentIndex, true);
			mShowText.text = types[currentIndex];
		}

		public void OnDropChanged(GameObject sender, int index)
		{
			// Dispatch is by GameObject name, so a dropdown renamed in the prefab falls through to
			// default and its changes are ignored.
			switch (sender.name)
			{
				case "bone":
				
					// Indices 0, 1 and 2 map to one, two and four bone weights, matching the three
					// options added in initUI.
					if (index == 0)
					{
						QualitySettings.blendWeights = BlendWeights.OneBone;
					}
					else if (index == 1)
					{
						QualitySettings.blendWeights = BlendWeights.TwoBones;
					}
					else if (index == 2)
					{
						QualitySettings.blendWeights = BlendWeights.FourBones;
					}
					break;
				case "texture":
		
					// Index n drops n mip levels, so index 0 is full size and index 3 is an
					// eighth, in the same order as the options.
					QualitySettings.masterTextureLimit = index;
					break;
				case "total":
					// Changing the overall level replaces the individual settings, so
					// ApplySettings refreshes the other controls to match.
					QualitySettings.SetQualityLevel(index, true);
					mShowText.text = QualitySettings.names[index];
					ApplySettings();
					break;
				case "vsny":
	
					// The option index equals vSyncCount: 0 is off, 1 waits for every vertical
					// blank, 2 for every second one.
					QualitySettings.vSyncCount = index;
					break;
				default:
					break;
			}
		}

		public void OnValueChanged(GameObject sender, bool ison)
		{

			switch (sender.name)
			{
				case "anisotropicFiltering":
					QualitySettings.anisotropicFiltering = ison ? AnisotropicFiltering.Enable : AnisotropicFiltering.Disable;
					break;
				case "antiAliasing":
					// Sets two samples when on; zero disables multisampling.
					QualitySettings.antiAliasing = ison ? 2 : 0;
					break;
				case "billboardsFaceCameraPosition":
					QualitySettings.billboardsFaceCameraPosition = ison;
					break;
				case "softParticles":
					QualitySettings.softParticles = ison;
					break;
				case "resolution":
					setDesignContentScale(ison);
					break;
				default:
					break;
			}
		}

		public void setDesignContentScale(bool ison) {
			if (ison == false)
			{
				Screen.SetResolution(defaultWidth, defaultHeight, true);
			}
			else {
				// Widens or heightens the 1280x720 design size to the device aspect. For example,
				// a 2436x1125 device has a ratio of about 2.165, so the width becomes floor(720 ×
				// 2.165) = 1559 while the height stays 720. The odd-width step below then makes
				// the size 1560x720.
				if (scaleWidth == 0 && scaleHeight == 0)
				{
					int deviceWidth = Screen.currentResolution.width;
					int deviceHeight = Screen.currentResolution.height;
					int designWidth = 1280;
					int designHeight = 720;
					float designRatio = (float)designWidth / (float)designHeight;
					float deviceRatio = (float)deviceWidth / (float)deviceHeight;
					if (designRatio < deviceRatio)
					{
						designWidth = Mathf.FloorToInt(designHeight * deviceRatio);
					}
					else if (designRatio > deviceRatio)
					{
						designHeight = Mathf.FloorToInt(designWidth / deviceRatio);
					}

					// Only a size smaller than the device is kept. A 1280x720 device gives a scale
					// of 1, so both fields stay 0, the resolution is left unchanged, and the next
					// enable recomputes.
					float widthScale = (float)designWidth / (float)deviceWidth;
					if (widthScale < 1f)
					{
						scaleWidth = designWidth;
						scaleHeight = designHeight;
					}
				}

				if (scaleWidth > 0 && scaleHeight > 0)
				{
					//假如分辨率是奇数，则+1，保证是偶数
					if (scaleWidth % 2 != 0)
					{
						scaleWidth += 1;
					}

					Screen.SetResolution(scaleWidth, scaleHeight, true);
				}

			}
		}

		void OnApplicationPause(bool paused)
		{
			// On resume, reapplies whichever size the toggle currently selects, falling back to
			// the default while the panel is unloaded or no scaled size exists.
			if (paused == false)
			{
				if (resolution == null || !resolution.isOn || scaleWidth == 0 || scaleHeight == 0)
				{
					Screen.SetResolution(defaultWidth, defaultHeight, true);
				}
				else
				{
					Screen.SetResolution(scaleWidth, scaleHeight, true);
				}

			}
		}

		void ApplySettings()
		{
			// Assigning a control's value fires its listener when the value differs. Those
			// handlers write the same setting back, and the total handler re-enters this method
			// once; the recursion stops because the value then matches.
			total.value = QualitySettings.GetQualityLevel();

			// If blendWeights is none of these three, the bone dropdown keeps its previous
			// selection.
			if (QualitySettings.blendWeights == BlendWeights.OneBone)
			{
				bone.value = 0;
			}
			else if (QualitySettings.blendWeights == BlendWeights.TwoBones)
			{
				bone.value = 1;
			}
			else if (QualitySettings.blendWeights == BlendWeights.FourBones)
			{
				bone.value = 2;
			}

			vsny.value = QualitySettings.vSyncCount;
			tex.value = QualitySettings.masterTextureLimit;
			anisotropicFiltering.isOn = QualitySettings.anisotropicFiltering == AnisotropicFiltering.Disable ? false : true;
			antiAliasing.isOn = QualitySettings.antiAliasing == 0 ? false : true;
			billboardsFaceCameraPosition.isOn = QualitySettings.billboardsFaceCameraPosition;
			softParticles.isOn = QualitySettings.softParticles;
			lodbias.value = QualitySettings.lodBias;


		}
	}
}
