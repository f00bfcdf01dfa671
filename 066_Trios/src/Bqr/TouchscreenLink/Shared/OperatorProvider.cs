/*
 * Keeps the list of operator names in a JSON file whose path BqrSettings derives from the
 * preferences. Reads parse the whole file into an immutable list. Adding a name reads the list,
 * checks it without regard to case and rewrites the whole file only when the name is new. A
 * missing file makes reads throw FileNotFoundException, and the exception also escapes from
 * adding.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Utils;

namespace Trios.Bqr.TouchscreenLink.Shared;

public sealed class OperatorProvider : IOperatorProvider
{
	private readonly IFileProvider _fileProvider;

	private readonly IPreferences _preferences;

	public OperatorProvider(IFileProvider fileProvider, IPreferences? preferences)
	{
		_fileProvider = ObjectExtensions.ThrowIfNull(fileProvider, "fileProvider");
		_preferences = preferences;
	}

	public ValueTask<Immutable2.IImmutableList<string>> GetAllOperatorsAsync(int timeoutMs, CancellationToken cancellationToken)
	{
		// Completes synchronously on the calling thread.
		return new ValueTask<Immutable2.IImmutableList<string>>(Immutable2.ImmutableList<string>.Create(GetAllOperators()));
	}

	public ValueTask<(bool Success, ErrorCodeDetails Error)> AddOperatorAsync(string operatorName, CancellationToken token)
	{
		if (string.IsNullOrWhiteSpace(operatorName))
		{
			return new ValueTask<(bool, ErrorCodeDetails)>((false, ErrorCodes.InvalidOperatorName));
		}
		// The comparison ignores case, so "abc" counts as present when "ABC" is stored. An
		// existing name returns success without writing.
		HashSet<string> operators = new HashSet<string>(GetAllOperators(), StringComparer.OrdinalIgnoreCase);
		if (operators.Contains(operatorName))
		{
			return new ValueTask<(bool, ErrorCodeDetails)>((true, null));
		}
		// The saved array follows HashSet order, which need not match the file's earlier order.
		// Names stored twice in different case collapse into one.
		operators.Add(operatorName);
		if (SaveOperator(operators))
		{
			return new ValueTask<(bool, ErrorCodeDetails)>((true, null));
		}
		return new ValueTask<(bool, ErrorCodeDetails)>((false, ErrorCodes.FailedToAddNewOperator));
	}

	private Immutable2.IImmutableList<string> GetAllOperators()
	{
		JsonSerializer jsonSerializer = new JsonSerializer();
		jsonSerializer.Converters.Add(new ImmutableListJsonConverter());
		string operatorsFullFilePath = BqrSettings.GetOperatorsFullFilePath(_preferences);
		if (File.Exists(operatorsFullFilePath))
		{
			using Stream stream = _fileProvider.CreateFileStream(operatorsFullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, FileOptions.SequentialScan);
			using StreamReader textReader = new StreamReader(stream);
			using JsonTextReader reader = new JsonTextReader(textReader);
			string[] operators = jsonSerializer.Deserialize<string[]>(reader);
			// A file holding null or an empty array yields the empty list.
			if (operators != null && operators.Length != 0)
			{
				return Immutable2.ImmutableList<string>.Create(operators);
			}
			return Immutable2.ImmutableList<string>.Empty;
		}
		throw new FileNotFoundException(operatorsFullFilePath);
	}

	private bool SaveOperator(HashSet<string> data)
	{
		try
		{
			string operatorsFullFilePath = BqrSettings.GetOperatorsFullFilePath(_preferences);
			using StreamWriter textWriter = new StreamWriter(operatorsFullFilePath);
			JsonSerializer jsonSerializer = new JsonSerializer();
			jsonSerializer.Formatting = Formatting.Indented;
			jsonSerializer.Serialize(textWriter, data);
			return true;
		}
		catch (Exception e)
		{
			TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.UnExpectedException, null, null, e);
			return false;
		}
	}
}
