/*
 * A bindable row in a campaign statistics table, holding rank, name, level, difficulty, time
 * played, and flags for the current user's row and the row's position. Setters raise their own
 * names, and the Difficulty and DateTime setters also raise the computed properties built from
 * them, so displays stay in step.
 */
using System;
using Prism.Mvvm;

namespace NorroTo.Lf.SmartClient.Libs
{
	public class CampaignStatisticsItemViewModel : BindableBase
	{
		/// <summary>
		/// A plain field, so changing it raises no notification.
		/// </summary>
		public Guid PlayId;
		public CampaignStatisticsItemViewModel()
		{

		}

		int rank;
		public int Rank
		{
			get { return rank; }
			set { rank = value; RaisePropertyChanged("Rank"); }
		}

		string name;
		public string Name
		{
			get { return name; }
			set { name = value; RaisePropertyChanged("Name"); }
		}

		int level;
		public int Level
		{
			get { return level; }
			set { level = value; RaisePropertyChanged("Level"); }
		}

		DifficultyType difficulty;
		/// <summary>
		/// At most one of IsEasy, IsNormal and IsHard is true, since each compares Difficulty to a
		/// different value.
		/// </summary>
		public DifficultyType Difficulty
		{
			get { return difficulty; }
			set { difficulty = value; RaisePropertyChanged("Difficulty"); RaisePropertyChanged("IsEasy"); RaisePropertyChanged("IsNormal"); RaisePropertyChanged("IsHard"); }
		}

		DateTimeOffset dateTime;
		public DateTimeOffset DateTime
		{
			get { return dateTime; }
			set { dateTime = value; RaisePropertyChanged("DateTime"); RaisePropertyChanged("DisplayDate"); RaisePropertyChanged("DisplayTime"); }
		}
		/// <summary>
		/// "/" in the custom format is the current culture's date separator, and the value is shown
		/// in its own offset, not converted to local time.
		/// </summary>
		public string DisplayDate
		{
			get { return DateTime.ToString("dd/MM/yyyy"); }
		}
		public string DisplayTime
		{
			get { return DateTime.ToString("HH:mm"); }
		}

		bool isUser;
		public bool IsUser
		{
			get { return isUser; }
			set { isUser = value; RaisePropertyChanged("IsUser"); }
		}

		public bool IsEasy
		{
			get { return Difficulty == DifficultyType.Easy; }
		}

		public bool IsNormal
		{
			get { return Difficulty == DifficultyType.Normal; }
		}

		public bool IsHard
		{
			get { return Difficulty == DifficultyType.Hard; }
		}

		bool isNotLast;
		public bool IsNotLast
		{
			get { return isNotLast; }
			set { isNotLast = value; RaisePropertyChanged("IsNotLast"); }
		}
	}
}
