using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RequestCenter;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
#if !PyISOThermal
#endif
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.MercuryCommonTestService.Model
{
	/// <summary>
	/// Test service class maintains the collection of created tests
	/// and tests in the running queue and schedule queue that are currently
	/// being run or awaiting a run.
	/// </summary>
	public abstract partial class TestService : SelfService<ITestService>, ITestService
	{
		#region ICurrentTestSupport

		//#004292	Multi-Threaded Mercury  add work load to test service
		public bool IsEditingSegments
		{
			get
			{
				return _isEditingSegments;
			}
			private set
			{
				if (_instrumentService == null)
				{
					throw(new NullReferenceException());
				}
				if ((Current != null) && ((Current.Status == MercuryTestStatus.Running) && (_isEditingSegments == true) && (value == false) && (_instrumentService.IsConnected == false)))
				{
					Utils.TAMessageBox.Show("Instrument Not Connected!  Please Connect!", "Not Connected");
				}

				if (value == true && this.IsEditingRunningSegments)
				{
					CancelEdit(SegmentCollection.Running);
				}

				_isEditingSegments = value;
				this.RaisePropertyChanged("IsEditingSegments");
			}
		}
		
		public void BeginEdit(SegmentCollection collection)
		{
			switch (collection)
			{
				case SegmentCollection.Current:
					IsEditingSegments = true;
					Current.BeginEdit(false);
					break;
				case SegmentCollection.Running:
					IsEditingRunningSegments = true;
					Running.BeginEdit(true);
					break;
				default:
					throw(new NotImplementedException());
			}
		}
		
		public void ApplyEdit(SegmentCollection collection)
		{
			switch (collection)
			{
				case SegmentCollection.Current:
					IsEditingSegments = false;
					Current.ApplyEdit();
					break;
				case SegmentCollection.Running:
					IsEditingRunningSegments = false;
					Running.ApplyEdit();
					break;
				default:
					throw(new NotImplementedException());
			}
		}
		
		public void CancelEdit(SegmentCollection collection)
		{
			switch (collection)
			{
				case SegmentCollection.Current:
					IsEditingSegments = false;
					if (Current != null)
					{
						Current.CancelEdit();
					}
					
					NotifyCurrent();
					break;
				case SegmentCollection.Running:
					IsEditingRunningSegments = false;
					if (Running != null)
					{
						Running.CancelEdit();
					}
					break;
				default:
					throw(new NotImplementedException());
			}

			
		}

		//#004292	Multi-Threaded Mercury  add work load to test service
		public void InsertSegment(ISegment segment, SegmentCollection collection, Int32 index)
		{

			if (segment == null) return;
			Segment segMainClone = (Segment)segment.Clone();

			//#004666  when cloning segments of modulated notmal, for instance, also need to clone the instrumentItemSegment to fix the 4275. 
			IsoThermalSegment segment1 = new IsoThermalSegment(UnitsService, InstrumentService);
			segMainClone.InstrumentItemSegment.UniqueTag = segment1.InstrumentItemSegment.UniqueTag;
			segment1.Dispose();
			//#004666  end

			if (collection == SegmentCollection.Current)
			{
				segMainClone.SegmentCollection = CurrentSegmentCollection;
				CurrentSegmentCollection.Insert(index, segMainClone);
				RaisePropertyChanged("CurrentSegmentCollection");
			}
			else
			{
				RunningSegmentCollection.Insert(index, segMainClone);
				RaisePropertyChanged("RunningSegmentCollection");
			}
			//#004742 add dirty segments
			Current.ValidateTest();
		}

		#endregion

		//#4156 in progress  - editing of histories
		public event ChangedEventHandler FirstScheduledChanged;

		#region ITestsManagement

		/// <summary>
		/// Tests in the services collection.
		/// </summary>
		public ReadOnlyCollection<ITest> Tests
		{
			get
			{
				// Cannot allow any direct access to the collection despite we provide a ReadOnlyCollection
				// as sooner or later we will need to execute some operations on the collection forcing WPF
				// to rebind. Checking for Dispatcher Thread and whether we can execute (thus preventing re-entrancy
				// is not enough as that would only prevent re-entracy during the brief moments where we execute
				// (regardless we would prevent WPF access...). We have to use a COPY. ReadOnlyCollection
				// protects us from modifying the individual test (not in the slightest of course!).
				AssertCanExecuteChanges();
				return _readOnlyTests;
			}
		}

		/// <summary>
		/// Make a copy of the data already in the list.  Append new values until the requested 
		/// number is reached.
		/// </summary>
		/// <param name="numberToCreate">The total number of tests to create.</param>
		public void CreateClear(uint numberToCreate)
		{
			if (Filter == null) return;

			MercuryTestStatus status;

			// Yuck.  This is pretty horrible, but the when the delegate for the filter changes
			// the filter type belongs to a completely different collection and all info gets blown away.
			// To fix it, we need to figure out a better way of handling the type of tests and statuses of those
			// tests associated with a specific filter.
			if (Filter == DesignFilter)
			{
				status = MercuryTestStatus.Design;
			}
			else if (Filter == ScheduledFilter)
			{
				status = MercuryTestStatus.Scheduled;
			}
			else
			{
				return;
			}

			List<ITest> itemsToRemove = GetListFilteredTests(FilterType);
			if (itemsToRemove.Count != 0)
			{
				BaseRemove(itemsToRemove);
			}

			var testsToAdd = new List<ITest>();
			for (var testNumber = 0; testNumber < numberToCreate; testNumber++)
			{
				var test = CreateTest(status);
				test.Id = _testId++;
				if (InstrumentService.AutoSampler != null && InstrumentService.AutoSampler.IsAvailable)
				{
					test.SamplePanNumber = testNumber % PanNumberMax + 1;
				}
				test.UpdateTestToCurrentParameters();
				testsToAdd.Add(test);
			}
			Add(testsToAdd);
			testsToAdd.Last().IsSelected = true;
		}

		public void CreateClear()
		{
			if (Filter == null)
			{
				return;
			}

			MercuryTestStatus status;

			// Yuck.  This is pretty horrible, but the when the delegate for the filter changes
			// the filter type belongs to a completely different collection and all info gets blown away.
			// To fix it, we need to figure out a better way of handling the type of tests and statuses of those
			// tests associated with a specific filter.
			if (Filter == DesignFilter)
			{
				status = MercuryTestStatus.Design;
			}
			else if (Filter == ScheduledFilter)
			{
				status = MercuryTestStatus.Scheduled;
			}
			else
			{
				return;
			}

			List<ITest> itemsToRemove = GetListFilteredTests(FilterType);
			BaseRemove(itemsToRemove);

			var test = CreateTest(status);
			test.Id = _testId++;
			test.SamplePanNumber = 1;
			test.UpdateTestToCurrentParameters();
			Add(test);
			test.IsSelected = true;
		}

		/// <summary>
		/// Duplicates the last created item 'numberToCreate' times
		/// and appends them to the end of the list.  First unselect
		/// all the items in the list so only the new items are
		/// selected
		/// </summary>
		/// <param name="numberToCreate"></param>
		public void CreateAppend(uint numberToCreate)
		{
			if (Filter == null)
			{
				return;
			}

			MercuryTestStatus status;

			// Yuck.  This is pretty horrible, but the when the delegate for the filter changes
			// the filter type belongs to a completely different collection and all info gets blown away.
			// To fix it, we need to figure out a better way of handling the type of tests and statuses of those
			// tests associated with a specific filter.
			if (Filter == DesignFilter)
			{
				status = MercuryTestStatus.Design;
			}
			else if (Filter == ScheduledFilter)
			{
				status = MercuryTestStatus.Scheduled;
			}
			else
			{
				return;
			}

			var newTests = new List<ITest>();
			for (var testNumber = 0; testNumber < numberToCreate; testNumber++)
			{
				var test = CreateTest(status);
				test.Id = _testId++;
				test.SamplePanNumber = 1;
				test.IsSelected = true;
				test.UpdateTestToCurrentParameters();
				newTests.Add(test);
			}

			UnselectAll();
			Add(newTests);
			GetListFilteredTests(FilterType).Last().IsSelected = true;
		}

		public void CreateInsert(uint numberToCreate)
		{
			if (Filter == null)
			{
				return;
			}

			MercuryTestStatus status;

			// Yuck.  This is pretty horrible, but the when the delegate for the filter changes
			// the filter type belongs to a completely different collection and all info gets blown away.
			// To fix it, we need to figure out a better way of handling the type of tests and statuses of those
			// tests associated with a specific filter.
			if (Filter == DesignFilter)
			{
				status = MercuryTestStatus.Design;
			}
			else if (Filter == ScheduledFilter)
			{
				status = MercuryTestStatus.Scheduled;
			}
			else
			{
				return;
			}

			int index = GetListFilteredTests(FilterType).Where(test => test.IsCurrent).Select(test => Tests.IndexOf(test)).FirstOrDefault();
			var newTests = new List<ITest>();
			for (var testNumber = 0; testNumber < numberToCreate; testNumber++)
			{
				var test = CreateTest(status);
				test.Id = _testId++;
				test.SamplePanNumber = 1;
				test.UpdateTestToCurrentParameters();
				newTests.Add(test);
			}

			InsertTests(index, newTests);
		}

		/// <summary>
		/// Replaces or creates a new test based on the status of the service.
		/// </summary>
		public void Create()
		{
			MercuryTestStatus status;
			// Yuck.  This is pretty horrible, but the when the delegate for the filter changes
			// the filter type belongs to a completely different collection and all info gets blown away.
			// To fix it, we need to figure out a better way of handling the type of tests and statuses of those
			// tests associated with a specific filter.
			if (Filter == DesignFilter)
			{
				status = MercuryTestStatus.Design;
			}
			else if (Filter == ScheduledFilter)
			{
				status = MercuryTestStatus.Scheduled;
			}
			else
			{
				return;
			}

			var test = CreateTest(status);
			test.Id = _testId++;
			test.UpdateTestToCurrentParameters();
			Add(test);
			test.IsSelected = true;
		}

		/// <summary>
		/// Serves to add a test at a specific spot within the collection.  
		/// This is primarily use by the paste functionality although the
		/// ability to insert a test at a specific spot could be used by others
		/// in the future.
		/// </summary>
		/// <param name="index">The index at which we're going to insert the test</param>
		public void CreateAt(uint index)
		{
			MercuryTestStatus status;
			// Yuck.  This is pretty horrible, but the when the delegate for the filter changes
			// the filter type belongs to a completely different collection and all info gets blown away.
			// To fix it, we need to figure out a better way of handling the type of tests and statuses of those
			// tests associated with a specific filter.
			if (Filter == DesignFilter)
			{
				status = MercuryTestStatus.Design;
			}
			else if (Filter == ScheduledFilter)
			{
				status = MercuryTestStatus.Scheduled;
			}
			else
			{
				throw (new ArgumentException());
			}

			var test = CreateTest(status);
			test.Id = _testId++;
			test.Status = status;
			InsertTests((int)index, new List<ITest>() {test});
			test.IsSelected = true;
		}
		
		/// <summary>
		/// Unselect all the selected tests.
		/// </summary>
		public void UnselectAll()
		{
			var filter = FilterType;
			foreach (var test in _tests.Where(t => t.IsSelected))
			{
				test.IsSelected = false;
				if (test.IsCurrent)
				{
					test.IsCurrent = false;
				}
			}
			FilterType = filter;
		}

		/// <summary>
		/// Clears all the tests in the TestsData collection.
		/// </summary>
		public void DeleteAll()
		{
			List<ITest> listToRemove = GetListFilteredTests(FilterType);
			if (listToRemove.Any(x => x.Status == MercuryTestStatus.Running))
			{
				listToRemove.Remove(listToRemove.FirstOrDefault(x => x.Status == MercuryTestStatus.Running));
			}
			
			BaseRemove(listToRemove);
			Current = null;
		}

		/// <summary>
		/// Clears all the tests except selected test from the TestCollection in the Data class.
		/// </summary>
		public void DeleteAllExceptSelected()
		{
			if (Filter == null)
			{
				return;
			}
			List<ITest> itemsToRemove = new List<ITest>();
			for (int index = _tests.Count - 1; index > -1; index--)
			{
				if (Filter(_tests[index]) == true && _tests[index].IsSelected == false && _tests[index].Status != MercuryTestStatus.Running)
				{
					itemsToRemove.Add(_tests[index]);
				}
			}
			BaseRemove(itemsToRemove);
		}

		/// <summary>
		/// Clears all the tests and keeps the scheduled test if any, from the TestCollection in the Data class.
		/// </summary>
		public void DeleteAllExceptScheduled()
		{
			if (Filter == null)
			{
				return;
			}

			if (Filter != ScheduledFilter)
			{
				return;
			}

			List<ITest> itemsToRemove = GetListFilteredTests(FilterType.Scheduled);
			if (itemsToRemove.Count == 0)
			{
				return;
			}
			ITest testFirstScheduled = itemsToRemove.First(); //there should be only one test at the schedule queue all the time.
			itemsToRemove.Remove(testFirstScheduled);

			BaseRemove(itemsToRemove);
		}

		public int CountAll()
		{
			var count = 0;
			if (Filter == null)
			{
				return count;
			}
			for (var index = _tests.Count - 1; index > -1; index--)
			{
				if (Filter(_tests[index]) == true && _tests[index].Status != MercuryTestStatus.Running)
				{
					count++;
				}
			}
			return count;
		}

		public int CountAllExceptSelected()
		{
			var count = 0;
			if (Filter == null)
			{
				return count;
			}
			for (var index = _tests.Count - 1; index > -1; index--)
			{
				if (Filter(_tests[index]) == true && _tests[index].IsSelected == false)
				{
					count++;
				}
			}
			return count;
		}

		public int CountAllExceptScheduled()
		{
			var count = 0;
			if (Filter == null)
			{
				return count;
			}

			if (Filter != ScheduledFilter)
			{
				return count;
			}
			List<ITest> itemsToRemove = GetListFilteredTests(FilterType.Scheduled);
			try
			{
				ITest testFirstScheduled = itemsToRemove.First(); //there should be only one test at the schedule queue all the time.
				if (testFirstScheduled != null)
				{
					count = itemsToRemove.Count - 1; // Minus the scheduled.
				}
			}
			catch
			{
				count = 0;
			}
			return count;
		}

		public void RemoveTest(ITest test)
		{
			RemoveTest(new List<ITest>() { test });
		}

		#endregion

		#region ITestsCollection

		/// <summary>
		///	Removes the specified test from the Tests collection.
		///	</summary>
		/// <param name="test">Test to remove.</param>
		/// <remarks>
		///	* We CANNOT remove synchronously, as this would block the application on a test completion. (Not threading issue as WPF wise, the instrument 'beats' in
		///	a higher priority thread (instrument reads at 40ms or higher), and it would block the maintenance of the UI - as it would demand work from the UI
		///	thread in a higher priority!
		///	
		///	* We could not remove asynchronously at the same time the collection is being modified directly.
		/// </remarks>

		public void RemoveAsync(ITest test)
		{
			Dispatcher.InvokeAsync(() => BaseRemove(new List<ITest> { test }));
		}

		public void RemoveTest(List<ITest> tests)
		{
			BaseRemove(tests);
			AssertCanExecuteChanges();
		}

		public void MoveTest(int oldIndex, int newIndex)
		{
			_tests.Move(oldIndex, newIndex);
		}

		public void Add(ITest test)
		{
			Add(new List<ITest>() { test });
		}

		public void Add(List<ITest> tests)
		{
			BaseAddTest(tests, -1);
		}
		#endregion

		#region ITestCommands

		public ICommand AppendCommand
		{
			get;
			private set;
		}
		
		public ICommand InsertCommand
		{
			get;
			private set;
		}
		
		public ICommand DeleteCommand
		{
			get;
			private set;
		}
		
		public ICommand MoveCommand
		{
			get;
			private set;
		}
		
		public ICommand MoveUpCommand
		{
			get;
			private set;
		}
		
		public ICommand MoveDownCommand
		{
			get;
			private set;
		}
		
		public ICommand CopyCommand
		{
			get;
			private set;
		}
		#endregion
		public void NotifyFirstScheduledIfPresent()
		{
			if ((FirstTestInRunningQueue != null) && (FirstTestInRunningQueue.Status == MercuryTestStatus.Scheduled))
			{
				// Notificate the ScheduledStrategy class, so the temperature for the first test in the 
				// Scheduled tests collection 
				if (FirstScheduledChanged != null)
				{
					//#4792 sequence editor
					foreach (var item in FirstScheduled.Procedure.Segments)
					{
						var ss = new MercuryIsothermalSegment();
						item.InstrumentItemSegment.UniqueTag = ss.UniqueTag;
					}
					//end #4792
					ITest testClone = (ITest)FirstScheduled.ClonePreserveGuid();
					FirstScheduledChanged(testClone, EventArgs.Empty);
				}
			}
		}

		public void InsertTests(int index, List<ITest> tests)
		{
			foreach (var test in tests)
			{
				test.UpdateTestToCurrentParameters();
			}
			BaseAddTest(tests, index);
			tests.Last().IsSelected = true;
		}

		public void InsertTest(int index, ITest test)
		{
			InsertTests(index, new List<ITest>() { test });
		}

		/// <summary>
		/// Adds sequences from a binary stream and adds them to the Editor queue.
		/// For example, when the 'Other' tab is selected and you want to open a sequence.
		/// </summary>
		/// <param name="stream">An incoming stream.</param>
		/// <param name="instrumentService">An instrument Service</param>
		/// <returns></returns>
		public List<ITest> GetTestsFromStream(Stream stream, IMercuryInstrument instrumentService = null)
		{
			BinaryReader br = new BinaryReader(stream);
			List<ITest> tests = new List<ITest>();
			IMercuryInstrument tempinstrument = instrumentService ?? _instrumentService;
			while (stream.Position != stream.Length)
			{
				IMercuryProcedure procedure = tempinstrument.GetProcedureOfType(MercuryProcedureType.Test);
				CalroVex.MercuryDeviceSupport.MercuryInstrumentItemBinaryReader.ReadFromBinary(procedure, br);
				ITest test = CreateTest();
				test.FromInstrument(procedure, null);
				((ILegacyFormatReadable)test).Read(br, null, null);
				tests.Add(test);
			}

			stream.Close();
			return tests;
		}

		/// <summary>
		/// Adds sequences from the instrument and adds them to a queue.
		/// This queues the work on the dispatcher with BeginInvoke, therefore it does not block the calling task.
		/// </summary>
		/// <param name="status">This is the type of queue you want to add instrument sequences to.</param>
		/// <param name="bytes">This is a list of bytes received from the instrument.</param>
		public void AddSequenceFromInstrument(MercuryTestStatus status, List<byte> bytes)
		{
			MemoryStream memoryStream = new MemoryStream(bytes.ToArray());
			// Added dispatcher event.
			Dispatcher.BeginInvoke((Action)delegate ()
			{
				try
				{
					Mouse.OverrideCursor = Cursors.Wait;
					memoryStream.Position = 0;
					AddSequenceToQueueFromStream(status, memoryStream, false);
					memoryStream.Close();
				}
				catch (Exception e)
				{
					NotificationService.LogDebugMessage("Failed to add the sequence to the " + status.ToString() + " queue: " + e.Message, false, null);
				}
			});
			Dispatcher.BeginInvoke((Action)delegate ()
			{
				Mouse.OverrideCursor = Cursors.Arrow;
			});
		}

		/// <summary>
		/// Gets the procedures created in software and sends them to the instrument.
		/// This is a data collection used by the instrument service and sequence editor.
		/// </summary>
		/// <param name="status">This is the queue type, the type of sequences you want to fetch from software to send to the instrument.</param>
		/// <returns></returns>
		public List<byte> GetSequence(MercuryTestStatus status)
		{
			var readOnlyItemList = Tests.Where(x => x.Status == status).ToList();
			List<byte> bytes = new List<byte>();
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(memoryStream, Encoding.UTF8))
				{
					using (LegacyTriFileFormatWriter legacyTriFileFormatWriter = new LegacyTriFileFormatWriter(bw, true))
					{
						#region Add instrument Type
						bw.Write("Instrument Type:" + ((int)InstrumentService.GetInstrumentType).ToString());
						#endregion
						foreach (ITest item in readOnlyItemList)
						{
							var sequenceTypes = item.ToInstrument(true);

							// Create an instrument item for the bytes passed over to the instrument and write it to binary format.
							MercuryInstrumentItemBinaryWriter.WriteToBinary(sequenceTypes, bw);

							((IWritable)item).Write(legacyTriFileFormatWriter, null, null, null);
						}
						bytes.AddRange(memoryStream.ToArray());
					}
				}
			}
			return bytes;
		}

		/// <summary>
		/// This calls a load sequence command, reads the selected file, and adds the sequence to the
		/// Editor queue.
		/// </summary>
		/// <param name="status">This is the queue needed to hold the sequence selected.</param>
		/// <param name="filename">This is the file path of the selected file to load.</param>
		/// <returns></returns>
		public bool LoadSequenceSequential(MercuryTestStatus status, string filename)
		{
			var success = true;
			Dispatcher.Invoke(new Action(() =>
			{
				try
				{
					Mouse.OverrideCursor = Cursors.Wait;
					using (FileStream sr = new FileStream(filename, FileMode.Open))
					{
						AddSequenceToQueueFromStream(status, sr, false);
						sr.Close();
					}
					NotificationService.LogInfoMessage((ushort)2039, String.Format(CalroVex.ThermalResources.Properties.Resources.LoadSequenceFileSuccess,
					GetLocalizedStatusName(status), filename), false, null);
				}
				catch (Exception e)
				{
					NotificationService.LogErrorMessage((ushort)1124, String.Format(CalroVex.ThermalResources.Properties.Resources.FailedToLoadSequence,
					filename, (e.InnerException != null) ? e.InnerException.Message : e.Message), false, null);
					success = false;
				}
				finally
				{
					Mouse.OverrideCursor = Cursors.Arrow;
				}
			}));
			return success;
		}

		/// <summary>
		/// This causes the LoadSequence method to be invoked in a separate thread in order to avoid 
		/// the shimmy/flicker that can happen when attaching our custom mouse cursors.
		/// </summary>
		/// <param name="status">This is the queue needed to hold the sequence selected.</param>
		/// <param name="filename">This is the file path of the selected file to load.</param>
		/// <returns></returns>
		public void LoadSequenceAsync(MercuryTestStatus status, string filename)
		{
			Dispatcher.BeginInvoke((Action)delegate ()
			{
				LoadSequenceSequential(status, filename);
			});
		}
	}

}
