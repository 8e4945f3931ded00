/*
 * The calls each panel answers: open, close, initData, and its root object.
 */
using UnityEngine;

/// <summary>
/// 界面(UIMgr切換)
/// </summary>
public interface I_UIPanel
{
	void open ();

	void close ();

	void initData ();

	GameObject content { get; }
}
