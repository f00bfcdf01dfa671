#nullable enable
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ApplicationSupport
{
	/// <summary>
	/// Controls getting/setting optional user-preferences/settings for the REST API.
	/// </summary>
	public interface IRestApiApplicationSettingsProvider
	{
		/// <summary>
		/// Gets the REST API user authentication related environment settings.
		/// </summary>
		RestApiUserSettings GetUser();

		/// <summary>
		/// Sets a new user authentication environment settings.
		/// </summary>
		/// <param name="settings">The user environment settings/configuration to use.</param>
		/// <param name="explicitProperties">Optional specification of which properties (by persistence names) to explicitly apply changes for.
		/// When not specified/supplied/null, all properties are applied since the complete configuration was supplied. Otherwise, this allows
		/// partial changes since server-preserved property values other than the ones specified separately are expected. The proper device-side
		/// behavior is to clear any missing properties to their default/empty/null/clear state.</param>
		void SetUser(RestApiUserSettings settings, IReadOnlyCollection<string>? explicitProperties = null);

		/// <summary>
		/// Gets the REST API json result export environment settings.
		/// </summary>
		RestApiJsonSettings GetJson();

		/// <summary>
		/// Sets a new json result export environment settings.
		/// </summary>
		/// <param name="settings">The json environment settings/configuration to use.</param>
		void SetJson(RestApiJsonSettings settings);

		/// <summary>
		/// Gets the REST API result analysis export environment settings.
		/// </summary>
		RestApiAnalysisSettings GetAnalysis();

		/// <summary>
		/// Sets a new result analysis export environment settings.
		/// </summary>
		/// <param name="settings">The data analysis environment settings/configuration to use.</param>
		void SetAnalysis(RestApiAnalysisSettings settings);

		/// <summary>
		/// Gets the REST API Lims import/export environment settings.
		/// </summary>
		RestApiLimsSettings GetLims();

		/// <summary>
		/// Gets the REST API Lims import/export environment settings for a call without any query arguments.
		/// </summary>
		RestApiLimsSettings GetLimsPutDefaults();

		/// <summary>
		/// Sets a new Lims import/export environment settings.
		/// </summary>
		/// <param name="settings">The lims environment settings/configuration to use.</param>
		void SetLims(RestApiLimsSettings settings);
	}
}
