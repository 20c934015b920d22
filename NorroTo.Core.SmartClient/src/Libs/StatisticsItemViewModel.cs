/*
 * Holds one game result row for a bound list. Setters store the value and raise its own
 * notification along with those of the computed properties that depend on it: Difficulty drives
 * IsEasy, IsNormal and IsHard; IsWin drives IsLose; EndTime drives DisplayEndTime. Computed
 * members hold no state and are worked out again on each read.
 */
using Prism.Mvvm;
using NorroTo.Lf;
using System;

namespace NorroTo.Core.SmartClient.Libs
{
	public class StatisticsItemViewModel : BindableBase
	{
		private string userName;
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
				this.RaisePropertyChanged("UserName");
			}
		}

		private decimal initialBet;
		public decimal InitialBet
		{
			get
			{
				return initialBet;
			}
			set
			{
				initialBet = value;
				this.RaisePropertyChanged("InitialBet");
			}
		}

		private decimal? totalWin;
		public decimal? TotalWin
		{
			get
			{
				return totalWin;
			}
			set
			{
				totalWin = value;
				this.RaisePropertyChanged("TotalWin");
			}
		}

		private decimal? totalLose;
		public decimal? TotalLose
		{
			get
			{
				return totalLose;
			}
			set
			{
				totalLose = value;
				this.RaisePropertyChanged("TotalLose");
			}
		}

		private int level;
		public int Level
		{
			get
			{
				return level;
			}
			set
			{
				level = value;
				this.RaisePropertyChanged("Level");
			}
		}


		private DifficultyType difficulty;
		public DifficultyType Difficulty
		{
			get
			{
				return difficulty;
			}
			set
			{
				difficulty = value;
				this.RaisePropertyChanged("Difficulty");
				// At most one of the three flags is true; a DifficultyType value other than Easy,
				// Normal or Hard leaves all three false.
				this.RaisePropertyChanged("IsEasy");
				this.RaisePropertyChanged("IsNormal");
				this.RaisePropertyChanged("IsHard");
			}
		}

		private DateTimeOffset? endTime;
		public DateTimeOffset? EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				endTime = value;
				this.RaisePropertyChanged("EndTime");
				this.RaisePropertyChanged("DisplayEndTime");
			}
		}

		private bool isWin;
		public bool IsWin
		{
			get
			{
				return isWin;
			}
			set
			{
				isWin = value;
				RaisePropertyChanged("IsWin");
				RaisePropertyChanged("IsLose");
			}
		}


		/// <summary>
		/// Only stored and announced; no other member of this class reads it.
		/// </summary>
		private bool isNotLast;
		public bool IsNotLast
		{
			get
			{
				return isNotLast;
			}
			set
			{
				isNotLast = value;
				RaisePropertyChanged("IsNotLast");
			}
		}

		public bool IsEasy
		{
			get
			{
				return this.Difficulty == DifficultyType.Easy;
			}
		}

		public bool IsNormal
		{
			get
			{
				return this.Difficulty == DifficultyType.Normal;
			}
		}

		public bool IsHard
		{
			get
			{
				return this.Difficulty == DifficultyType.Hard;
			}
		}


		public bool IsLose
		{
			get
			{
				// Always the opposite of IsWin, so a row is never both or neither.
				return IsWin == false;
			}
		}

		public string DisplayEndTime
		{
			get
			{
				if (this.EndTime.HasValue)
				{
					// The value is converted to the device's local time zone before formatting, so
					// one instant shows different times on devices in different zones; "/" and ":"
					// follow the current culture's separators.
					return this.EndTime.Value.LocalDateTime.ToString("dd/MM/yyyy HH:mm");
				}
				else
				{
					// With no end time, the result is an empty string, so the bound label shows
					// nothing.
					return "";
				}
			}
		}
	}
}
