/*
 * Declares three callback types, each receiving a list of videos, daily impulses or exercises
 * respectively.
 */
using System.Collections.Generic;
using MiveLio.Api;
using MiveLio.Utils;
using MiveLio.ViewModel;

namespace MiveLio.UiLogic
{
	public delegate void VideoEvent(List<Video> videoList);
	public delegate void DailyImpulseEvent(List<DailyImpulse> dailyImpulseList);
	public delegate void ExerciseEvent(List<Exercise> exerciseList);
}
