/*
 * Wraps a Microsoft Defender status in a serializable command payload so that the status can be
 * passed on as command data.
 */
using System;
using LANRITOR.Communication.Common.MicrosoftDefender;
using LANRITOR.Communication.Commands;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.MicrosoftDefender
{
	[Serializable]
	public class ProcessMicrosoftDefenderStatusCommandData : CommandData
	{
		/// <summary>
		/// The private setter leaves the constructor as the only shown place that assigns the
		/// status; a null argument is stored as given.
		/// </summary>
		public MicrosoftDefenderStatus MicrosoftDefenderStatus { get; private set; }

		/// <summary>
		/// Processes a Microsoft Defender status. 
		/// </summary>
		/// <param name="msDefenderStatus">Microsoft Defender status.</param>
		public ProcessMicrosoftDefenderStatusCommandData(MicrosoftDefenderStatus msDefenderStatus)
		{
			MicrosoftDefenderStatus = msDefenderStatus;
		}
	}
}
