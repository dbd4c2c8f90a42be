/*
 * Represents one mission world in the world carousel: it tints the world image by lock state and
 * builds a tile for each of the world's chapters. MissionWorldBank assigns missionWorld and
 * _IsSpecial. Start then calls SetupLocation, which destroys the existing tiles, creates one
 * chapter frame per chapter from the standard or special prefab, and lays them out after a short
 * delay. Chapter frames call SetupLocation back when their timers fire, so the whole set is
 * rebuilt. ScrollingSetup loads the world image at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using Cytera.MobileNetwork;
using UnityEngine;

public class MissionLocationOuterFrame : MonoBehaviour, IScrollingSetup
{
	public MissionChapterSelectorFrame StandardChapterPrefab;
	public MissionChapterSelectorFrame SpecialChapterPrefab;
	public GameObject chapterContainer;
	public UITexture worldImage;
	public UISprite lockImage;
	public UIDragScrollView dragPanelContents;
	public MissionLocationInstance missionWorld;
	public bool _IsSpecial;

	public Color UNLOCKED_COLOR = Color.white;
	public Color LOCKED_COLOR = new Color(0.59607846f, 0.44705883f, 0.007843138f, 1f);

	public bool textureSetup = false;

	void Start()
	{
		if (missionWorld == null)
		{
			throw new ApplicationException("No world specified in MissionLocationOuterFrame");
		}

		SetupLocation();

		// Passing false leaves the chapter container's active state as it is on first display.
		UpdateView(false);
	}

	public void ScrollingSetup()
	{
		if (!textureSetup && !string.IsNullOrEmpty(missionWorld.Image))
		{
			NGUITextureUtils.ReplaceTexture(worldImage, new Cytera.Core.TextureResourceId(missionWorld.Image, "MissionImages"));
			textureSetup = true;
		}
	}

	public void UpdateView(bool resetChapter = true)
	{
		if (resetChapter)
		{
			ShowChapters(true);
		}

		// The drag handler is pointed at the shared world scroll view so that dragging the image
		// scrolls the carousel.
		dragPanelContents.scrollView = MissionSceneManager.Instance.worldScrollView;
		bool locked = missionWorld.IsLocked();
		// The lock image is enabled while the world is locked.
		lockImage.enabled = locked;
		worldImage.color = locked ? LOCKED_COLOR : UNLOCKED_COLOR;
	}

	public void ShowChapters(bool state)
	{
		chapterContainer.SetActive(state);
	}

	public void SetupLocation()
	{
		chapterContainer.transform.DestroyAllChildren();
		List<MissionChapterInstance> chapters = missionWorld.GetChapters();

		MissionChapterSelectorFrame prefab = _IsSpecial ? SpecialChapterPrefab : StandardChapterPrefab;

		for (int i = 0; i < chapters.Count; ++i) 
		{
			// Each tile gets its parent and chapter right after it is created, which is before its
			// own Start runs and requires missionChapter.
			var chapterPrefab=NGUITools.AddChild(chapterContainer, prefab.gameObject);
			chapterPrefab.transform.localScale=Vector3.one;
			var chapterFrame = chapterPrefab.GetComponent<MissionChapterSelectorFrame>();
			chapterFrame._ParentFrame = this;
			chapterFrame.missionChapter = chapters[i];
		}

		StartCoroutine(AlignChapters());
	}

	IEnumerator AlignChapters()
	{
		yield return new WaitForSeconds(0.25f); // NGUITools can take 1 frame to cascade the Start() event. Wait for all chapters to create.

		if (_IsSpecial)
		{
			AlignSpecial();
		}
		else
		{
			AlignStandard();
		}
	}

	void AlignStandard()
	{
		for (int i = 0; i < chapterContainer.transform.childCount; i++)
		{
			// Tiles lie on a diagonal centred on the container, with offset k = i + 1 - (n + 1) /
			// 2, x = 100k and y = -130k. With 3 tiles, k runs -1, 0, 1.
			chapterContainer.transform.GetChild(i).transform.localPosition =
				Vector3.right * 100.0f * (i + 1 - (chapterContainer.transform.childCount + 1) * 0.5f) +
				Vector3.down * 130.0f * (i + 1 - (chapterContainer.transform.childCount + 1) * 0.5f);
		}
	}

	static int SortBySecsSinceStart(MissionChapterSelectorFrame f1, MissionChapterSelectorFrame f2)
	{
		// Sorts ascending by seconds since start, so the chapter with the smallest elapsed time
		// comes first.
		return f1.missionChapter.GetSecsSinceStart().CompareTo(f2.missionChapter.GetSecsSinceStart());
	}

	void AlignSpecial()
	{
		// Special chapters are numbered in cronological order of become available, not by any ID
		List<MissionChapterSelectorFrame> chapterFrames = new List<MissionChapterSelectorFrame>();
		for (int i = 0; i < chapterContainer.transform.childCount; i++)
		{
			chapterFrames.Add(chapterContainer.transform.GetChild(i).GetComponent<MissionChapterSelectorFrame>());
		}
		chapterFrames.Sort(SortBySecsSinceStart);

		int active;
		// Up to six tiles are placed in two columns, with row = active / 2 and x = 450 * (active %
		// 2) - 130 + 40 * (row - 1). Rows are 150 apart and centred using integer division. With 6
		// tiles the centre term is (7 / 2 + 1) * 0.5 = 2, so rows 0, 1 and 2 sit at +150, 0 and
		// -150.
		for (active = 0; active < Mathf.Min(6, chapterFrames.Count); active++)
		{
			chapterFrames[active].transform.localPosition =
				Vector3.right * (450.0f * (active % 2) - 130.0f + 40 * (active / 2 - 1)) +
				Vector3.down * 150.0f * (active / 2 + 1 - ((Mathf.Min(6, chapterFrames.Count) + 1) / 2 + 1) * 0.5f);
		}

		// Turn off all special chapters past the first 6 - we don't currently handle reordering
		for (; active < chapterFrames.Count; active++)
		{
			chapterFrames[active].gameObject.SetActive(false);
		}
	}
}
