/*
 * Asphalt results document built on ResultsDocBase, with fixed save-path, file-name template and
 * run-number values and a view factory it installs on first use. The default-view overloads all
 * lead to one that, under the shared lock, adds an experiment-parameters view only when geometry,
 * procedure or sample exists, then activates the last view.
 */
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt
{
	public class AsphaltResultsDoc : ResultsDocBase
	{
		public AsphaltResultsDoc(InstrumentGeneral.InstrumentType instrumentType)
			: base(instrumentType)
		{
		}
		protected override string SavePath
		{
			get
			{
				return @"c:\";
			}
		}

		protected override string SaveFileNameTemplate
		{
			get
			{
				return @"c:\";
			}
		}

		public override object RunNumberPreference
		{
			get
			{
				return 1;
			}
		}

		protected override IAppViewFactory GetOrCreateAppViewFactory()
		{
			var existingFactory = base.GetOrCreateAppViewFactory();
			// With no factory stored yet, an AsphaltAppViewFactory is set and read back through
			// the base, so the caller gets the stored instance.
			if (existingFactory == null)
			{
				base.SetAppViewFactory(new AsphaltAppViewFactory());
				return base.GetOrCreateAppViewFactory();
			}
			return existingFactory;
		}

		public override void CreateDefaultViews()
		{
			base.CreateDefaultViews(ResultsDocDefaultViewType.Experiment);
		}

		public override void CreateDefaultViews(ResultsDocDefaultViewType viewType)
		{
			CreateDefaultViews(new ResultsDocDefaultViews(true, viewType));
		}

		public void CreateDefaultViews(ResultsDocDefaultViews defaultViews)
		{
			lock (key)
			{	
				if (defaultViews.DisplayExperimentView)
				{
					if (Geometry != null || Procedure != null || Sample != null)
					{
						var viewSettings = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.ExperimentParameters);
						AddView(viewSettings);
					}
				}

				// make last one active
				if (Views.Count > 0)
				{
					// The last view becomes active whether it was just added or already present;
					// with no views, ActiveView is left unchanged.
					ActiveView = Views[Views.Count - 1];
				}
			}
		}

		public override object Clone()
		{
			// Holding the lock means default-view creation cannot change the source mid-copy.
			lock (key)
			{
				var clone = new AsphaltResultsDoc(this.Results.InstrumentType);
				clone.CopyFrom(this);
				return clone;
			}
		}

		/// <summary>
		/// Any step passed in is reported runnable.
		/// </summary>
		protected override void CheckCanRunStepIfModifiedMethod(InstrumentGeneral.IProcedure step, CheckCanRunStepResult result)
		{
			// This is overriden to provide a hook in case a different result doc wants
			// special behavior
			result.CanRun = true;
		}
	}
}
