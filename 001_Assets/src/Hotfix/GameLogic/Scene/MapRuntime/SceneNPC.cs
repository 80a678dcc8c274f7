/*
 * Runs in edit mode too: it renames its GameObject to "npc", draws a small blue cube gizmo at its
 * position and can show a preview model. FlushShowModle destroys the previous preview instance
 * before it instantiates the new model as a child, so this component tracks at most one preview.
 */
using UnityEngine;

namespace SceneMap
{
    [ExecuteInEditMode]
    public class SceneNPC : MonoBehaviour
    {
        public int posx;
        public int posz;
        public int modelID; //模型ID
        private string modelAssetBundle; //模型的bundle
        private string modelPrefab;     //模型的prefab

        public GameObject showModel;

        private GameObject _npcModel;

        void Start()
        {
            this.name = "npc";
        }
        void Update()
        {

        }
		
		void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawCube(this.transform.position, new Vector3(0.2f, 0.02f, 0.2f));
        }

		public void FlushShowModle(GameObject model)
        {
            // DestroyImmediate is used because this can run in edit mode, where Destroy does not
            // work.
            if (_npcModel != null)
                DestroyImmediate(_npcModel);

            showModel = model;
			
			if (showModel != null)
            {
                _npcModel = Instantiate(showModel);
				_npcModel.transform.SetParent(transform, false);
            }
                
        }
    }

}
