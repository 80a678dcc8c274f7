/*
 * Shows or hides one fixed scene object, found by its hierarchy path, when the action starts.
 */
using GameLogic;
using UnityEngine;
using ConfigData;

namespace ActionSystem
{

    public class ShowSceneObjectsAction : Action
    {
        public bool isShow = false;
        protected GameObject BackGroundGo;
        public ShowSceneObjectsAction()
        {
        }


        public override ActionType typeid
        {
            get { return ActionType.ShowSceneObjects; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            isShow = data.ReadBool();
        }

        public override void OnAwake()
        {

        }

        public override void OnStart()
        {
            // The object is looked up again on every start. GameObject.Find only returns active
            // objects, so once the object is inactive this finds nothing and an isShow action
            // changes nothing.
            BackGroundGo = GameObject.Find("ThisMapOnly/LOD2/SkyTexture");
            if (BackGroundGo != null)
            {
                BackGroundGo.SetActive(isShow);
            }

        }

        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }


        public override void OnEnd()
        {

        }

        public override void OnActionRunnerComplete()
        {

        }
    }
}
