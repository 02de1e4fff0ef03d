/*
 * Plain task-template shape with no serialization attributes, so member names map directly. Unlike
 * SyberaTaskTemplateSchedulingRequest, its schedule times are DateTime, and each parameter has an
 * untyped value and an os.
 */
using System;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	public class Rootobject
	{
		public string id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public string type { get; set; }
		public Scheduling scheduling { get; set; }
		public Parameter[] parameters { get; set; }
	}

	public class Scheduling
	{
		public string interval { get; set; }
		public string at { get; set; }
		public DateTime start_time { get; set; }
		public DateTime end_time { get; set; }
	}

	public class Parameter
	{
		public string type { get; set; }
		public string name { get; set; }
		public object value { get; set; }
		public string os { get; set; }
	}
}
