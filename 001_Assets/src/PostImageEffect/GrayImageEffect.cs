/*
 * A camera image effect that either renders the screen in gray or adds bloom, choosing by isGray
 * each frame. Both paths use one material built from curShader. Start disables the component when
 * image effects or the shader are unsupported. Bloom downsamples the frame, blurs it over several
 * passes in temporary textures, then composites the result onto the source.
 */
using GameLogic;
using UnityEngine;

namespace GameState.Effect
{
    public class Bloom_ImageEffect : MonoBehaviour
    {
        public enum BloomType
        {
            AlphaGloss = 0,
            Threshhold = 1,
        }

        public enum Resolution
        {
            Low = 0,
            High = 1,
        }

        public enum BlurType
        {
            Standard = 0,
            Sgx = 1,
        }

        public bool isGray;
        public Color grayColor = new Color(0.299f, 0.587f, 0.114f);
        [Range(0.0f, 1.0f)]
        public float grayAmount = 0.787f; 

        [HideInInspector, Range(0.0f, 1.5f)]
        public float threshhold = 0.25f;
        [Range(0.0f, 3.0f)]
        public float intensity = 0.5f;
        [HideInInspector, Range(0.25f, 5.0f)]
        public float blurSize =2.0f;
        [HideInInspector, Range(1, 2)]
        public int blurIterations = 1;
        [HideInInspector, Range(0.0f, 3.0f)]
        public float contrastAmount = 1.05f;

        public BloomType bloomType = BloomType.Threshhold;
        public Resolution resolution = Resolution.Low;
        public BlurType blurType = BlurType.Standard;

        public Shader curShader;
        /// <summary>
        /// Made on first use by the material property and destroyed in OnDisable; the next access
        /// builds a new one.
        /// </summary>
        private Material curMaterial;
        
        Material material
        {
            get
            {
                if (curMaterial == null)
                {
                    curMaterial = new Material(curShader);
                    curMaterial.hideFlags = HideFlags.HideAndDontSave;
                }
                return curMaterial;
            }
        }

        /// <summary>
        /// Looks the shader up by name only when none was assigned, then disables itself if it is
        /// still missing or unsupported.
        /// </summary>
        void Start()
        {
            if(!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }
            if(curShader == null)
            {
                curShader = CustomShaders.ShaderManager.Find("ImageEffect/Bloom");
            }

            if(!curShader || !curShader.isSupported)
            {
                enabled = false;
            }
        }

        // Called by camera to apply image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if(isGray)
            {
                GrayAction(source, destination);
            }
            else
            {
                BloomAction(source, destination);
            }
        }

        /// <summary>
        /// Pushes the gray color only when turning gray on; grayAmount is not sent here.
        /// </summary>
        public void SetIsGray(bool gray)
        {
            isGray = gray;
            if(gray)
            {
                material.SetColor(Shader.PropertyToID("_grayColor"), grayColor);
            }
        }

        public void SetGrayColor(Color color)
        {
            grayColor = color;
            material.SetColor(Shader.PropertyToID("_grayColor"), grayColor);
        }

        public void SetGrayLerpValue(float value)
        {
            grayAmount = value;
            material.SetFloat(Shader.PropertyToID("_grayAmount"), grayAmount);
        }

        /// <summary>
        /// Float, double and int all go in as floats; Color and Vector4 use their own setters, and
        /// any other type is ignored.
        /// </summary>
        public void SetMaterialValue(string key, object value)
        {
            int id = Shader.PropertyToID(key);
            if (value is float)
            {
                material.SetFloat(id, System.Convert.ToSingle(value));
            }
            else if(value is double)
            {
                material.SetFloat(id, System.Convert.ToSingle(value));
            }
            else if (value is int)
            {
                material.SetFloat(id, System.Convert.ToInt32(value));
            }
            else if (value is Color)
            {
                material.SetColor(id, (Color)value);
            }
            else if (value is Vector4)
            {
                material.SetVector(id, (Vector4)value);
            }
        }

        /// <summary>
        /// Pass 6 of the shader does the whole gray conversion in one blit.
        /// </summary>
        void GrayAction(RenderTexture source, RenderTexture destination)
        {
            source.filterMode = FilterMode.Bilinear;
            Graphics.Blit(source, destination, material, 6);
        }

        void BloomAction(RenderTexture source, RenderTexture destination)
        {
            // Low resolution halves the blur spread to match its smaller buffers.
            float sourceMultiplier = resolution == Resolution.Low ? 0.5f : 1.0f;

            // Packs blur spread in x, threshold in z and intensity in w.
            material.SetVector("_Parameter", new Vector4(blurSize * sourceMultiplier, 0.0f, threshhold, intensity));

            source.filterMode = FilterMode.Bilinear;

            // The keyword is only toggled when its state differs from the chosen bloom type.
            if(bloomType == BloomType.AlphaGloss)
            {
                if(!material.IsKeywordEnabled("_ALPHA_GLOSS_ON"))
                {
                    material.EnableKeyword("_ALPHA_GLOSS_ON");
                }
            }
            else
            {
                if (material.IsKeywordEnabled("_ALPHA_GLOSS_ON"))
                {
                    material.DisableKeyword("_ALPHA_GLOSS_ON");
                }
            }

            // Low uses quarter size and High half size, so a 1920x1080 source gives 480x270 or
            // 960x540.
            int rtW = resolution == Resolution.Low ? source.width / 4 : source.width / 2;
            int rtH = resolution == Resolution.Low ? source.height / 4 : source.height / 2;

            RenderTexture temp = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            temp.name = "Bloom_ImageEffect";
            temp.filterMode = FilterMode.Bilinear;

            // Pass 1 fills the small texture from the source before blurring.
            Graphics.Blit(source, temp, material, 1);

            // Standard blur uses passes 2 and 3, while Sgx shifts them to 4 and 5.
            int pass = blurType == BlurType.Standard ? 0 : 2;

            for(int i = 0; i < blurIterations; ++i)
            {
                // The spread grows by one per iteration; blurSize 2 at Low gives 1.0, then 2.0.
                material.SetVector("_Parameter", new Vector4(blurSize * sourceMultiplier + i * 1.0f, 0.0f, threshhold, intensity));

                RenderTexture temp2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
                temp2.filterMode = FilterMode.Bilinear;

                Graphics.Blit(temp, temp2, material, 2 + pass);

                // Each blit result replaces temp and the old texture is released at once, so only
                // one buffer is held between passes.
                RenderTexture.ReleaseTemporary(temp);
                temp = temp2;

                temp2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
                temp2.filterMode = FilterMode.Bilinear;

                Graphics.Blit(temp, temp2, material, 3 + pass);

                RenderTexture.ReleaseTemporary(temp);
                temp = temp2;
            }

            material.SetFloat("_conAmount", contrastAmount);
            // The last blurred texture is bound as _Bloom for pass 0, which composites it with the
            // source; only then is it released.
            material.SetTexture("_Bloom", temp);

            Graphics.Blit(source, destination, material, 0);
            RenderTexture.ReleaseTemporary(temp);
        }

        /// <summary>
        /// Destroys the runtime material so it does not outlive the component.
        /// </summary>
        void OnDisable()
        {
            if (curMaterial)
            {
                DestroyImmediate(curMaterial);
            }
        }
    }
}
