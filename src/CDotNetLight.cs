/*
 * Wraps one renderer light by its index and links it to its shadow wrapper. Radius and
 * AutoSetRadius look up the current renderer on every call. With no renderer, Radius reads 0 and
 * AutoSetRadius does nothing.
 */
using System;

using ProteinInsightInterface;
using std;
using static Module1;

[Serializable]
class CDotNetLight : ILight
{
	int m_indexLight;

	CDotNetLightShadow m_pLightShadow;

	public CDotNetLight(int indexLight, CDotNetLightShadow pLightShadow)
	{
		m_indexLight = indexLight;
		m_pLightShadow = pLightShadow;
	}
	override public void Init() { }
	override public ILightShadow LightShadow
	{
		get
		{
			return m_pLightShadow;
		}
	}
	public override unsafe float Radius
	{
		get
		{
			CProteinVistaRenderer* pRenderer = GetProteinVistaRenderer();
			if (pRenderer != null)
			{
				// Indexes the renderer's light array with the stored index and narrows the stored
				// radius to float.
				return (float)pRenderer->m_LightManager.m_light[m_indexLight].m_radiusOriginal;
			}
			return 0.0f;
		}
	}
	public override unsafe void AutoSetRadius()
	{
		CProteinVistaRenderer* pRenderer = GetProteinVistaRenderer();
		if (pRenderer != null)
		{
			pRenderer->Light_AutoRadius(m_indexLight);
		}
	}
}
