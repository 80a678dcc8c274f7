/*
 * Pooled attachment object that records each child renderer's shared materials when the pool
 * creates it and puts them back on every respawn, so material swaps made while spawned do not
 * carry over to the next use. On despawn it notifies the AttachmentBehavior on the same
 * GameObject, if one was found at creation, before the base despawn runs.
 */
using UnityEngine;
using ActorSystem;
using RenderSettingsModule;
using AssetBundleBuilder;

namespace PoolSystem
{
    public class AttachmentPooledAsset : PooledAsset
    {
        protected Material[][] m_sharedMaterials;
        protected Renderer[] m_renderers;

		protected AttachmentBehavior m_attachmentBehavior;
		protected bool m_hasAttachmentBehavior;

        protected override void OnCreate(SpawnPool pool)
        {
			base.OnCreate (pool);

            // Inactive children are included, so renderers that are hidden at creation are still
            // restored later.
            m_renderers = gameObject.GetComponentsInChildren<Renderer>(true);

            m_sharedMaterials = new UnityEngine.Material[m_renderers.Length][];
            for (int i = 0; i < m_renderers.Length; ++i)
            {
                var r = m_renderers[i];
                m_sharedMaterials[i] = r.sharedMaterials;
            }

			m_attachmentBehavior = GetComponent<ActorSystem.AttachmentBehavior>();
			m_hasAttachmentBehavior = m_attachmentBehavior != null;
		}

        public void Restore()
        {
            for (int i = 0; i < m_renderers.Length; ++i)
            {
                var r = m_renderers[i];
                r.sharedMaterials = m_sharedMaterials[i];
            }
        }

        public override void Respawn()
        {
            Restore();

            base.Respawn();
        }

		public override void Despawn ()
		{
			if (m_hasAttachmentBehavior)
			{
				m_attachmentBehavior.OnDespawn ();
			}

			base.Despawn ();
		}
    }
}
