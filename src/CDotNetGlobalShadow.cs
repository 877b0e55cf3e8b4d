/*
 * Groups the shadow settings. Init creates light-shadow wrappers for light indices 0 and 1 and one
 * ambient-occlusion object. Before Init, both getters return null.
 */
using System;

using ProteinInsightInterface;
using std;

[Serializable]
class CDotNetGlobalShadow : IGlobalShadow
{
	ILightShadow[] m_arrayLightShadows;
	IAO m_AO;

	public CDotNetGlobalShadow()
	{
	}
	override public void Init()
	{
		m_arrayLightShadows = new ILightShadow[2];
		m_arrayLightShadows[0] = new CDotNetLightShadow(0);
		m_arrayLightShadows[1] = new CDotNetLightShadow(1);
		m_AO = new CDotNetAO();
	}
	override public IAO AO
	{
		get
		{
			return m_AO;
		}
	}
	override public ILightShadow[] LightShadows
	{
		get
		{
			return m_arrayLightShadows;
		}
	}
}
