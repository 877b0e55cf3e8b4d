/*
 * Groups the display properties of one selection display: two clipping wrappers, three annotation
 * wrappers and a render-quality wrapper, all sharing the same native display pointer. Init must
 * run before the getters, which return null until then.
 */
using System;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

[Serializable]
class CDotNetProperty : IProperty
{
	unsafe CSelectionDisplay* m_pSelectionDisplay;

	IClipping[] m_arrayClippings;
	IAnnotation m_annotationVP;
	IAnnotation m_annotationAtom;
	IAnnotation m_annotationResidue;
	IRenderQuality m_renderQuality;

	public unsafe CDotNetProperty(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	override public unsafe void Init()
	{
		// clipping
		m_arrayClippings = new IClipping[2];
		// Clipping indices start at 1, so array slot 0 holds clipping 1 and slot 1 holds clipping
		// 2.
		CDotNetClipping pClippingFirst = new CDotNetClipping(m_pSelectionDisplay, 1);
        pClippingFirst.Init();
        m_arrayClippings[0] = pClippingFirst;
		CDotNetClipping pClippingSecond = new CDotNetClipping(m_pSelectionDisplay, 2);
		pClippingSecond.Init();
        m_arrayClippings[1] = pClippingSecond;
		// annotation
		m_annotationVP = new CDotNetAnnotation(m_pSelectionDisplay, 0);
		// Annotation index 0 backs AnnotationVP, 1 backs AnnotationAtom and 2 backs
		// AnnotationResidue.
		m_annotationAtom = new CDotNetAnnotation(m_pSelectionDisplay, 1);
		m_annotationResidue = new CDotNetAnnotation(m_pSelectionDisplay, 2);
		m_renderQuality = new CDotNetRenderQuality(m_pSelectionDisplay);
	}
	override public IAnnotation AnnotationVP
	{
		get
		{
			return m_annotationVP;
		}
	}
	override public IAnnotation AnnotationAtom
	{
		get
		{
			return m_annotationAtom;
		}
	}
	override public IAnnotation AnnotationResidue
	{
		get
		{
			return m_annotationResidue;
		}
	}
	override public IClipping[] Clippings
	{
		get
		{
			return m_arrayClippings;
		}
	}
	override public IRenderQuality RenderQuality
	{
		get
		{
			return m_renderQuality;
		}
	}
}
