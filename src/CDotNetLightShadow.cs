/*
 * Keeps only a light index, which is 0 or 1 when the global shadow object builds it.
 */
using System;

using ProteinInsightInterface;
using std;

[Serializable]
class CDotNetLightShadow : ILightShadow
{
	int m_indexLight;

	public CDotNetLightShadow(int indexLight)
	{
		m_indexLight = indexLight;
	}
	override public void Init() { }
}
