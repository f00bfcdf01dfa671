/*
 * Serves the geometry part of the instrument's REST interface. It pages through the geometry
 * catalog, reports the mounted geometry and its dimensions, patches those dimensions, and creates,
 * deletes or mounts geometry documents. Every handler takes a shared dictionary `ex`, reads
 * request entries such as Body, Limit and Cursor from it, and writes either ErrorCode/ErrorMessage
 * entries or a JSON payload through HrRestSetJson. The mounted state is always read from
 * CurrentGeometry. Catalog changes go through GeometryManager inside HrRestTryRunOnUiThread, and
 * the create and mount handlers read CurrentGeometry again afterwards to confirm the result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
	public partial class ArInstrument : ArInstrumentBase, IInstrumentArRun, IDeviceChangeHandler, IArInstrumentSettings, IArImageProvider
	{
		#region HR REST geometry helpers

		/// <summary>
		/// Writes one dimension from a PUT body into the geometry's DimensionsBucket. Nothing
		/// happens when the key is absent, when it has no nested "value" token, or when the
		/// geometry has no bucket entry for the scalar id. Keys for dimensions the geometry lacks
		/// are therefore skipped without error.
		/// </summary>
		private static void HrRestSetGeometryDimensionIfPresent(RheologyGeometry geom, JObject jo, String jsonKey, Guid scalarId)
		{
			// The number must be nested, as in {"plateDiameter":{"value":0.04}}, which yields
			// 0.04. A conversion failure is not caught here; it propagates to the caller's catch.
			double? v =
				jo[jsonKey] is JToken jt
				&& jt["value"] is JToken sv
					? (double?)Extensions.Value<double>(sv)
					: null;
			if (v == null)
				return;
			// Bucket entries are cast to SuperValue, so this relies on the bucket holding that
			// type for every scalar id it contains.
			if (geom.DimensionsBucket == null || !geom.DimensionsBucket.Contains(scalarId))
				return;
			((SuperValue)geom.DimensionsBucket[scalarId]).SetValue(v.Value);
		}

		/// <summary>
		/// Builds JSON for geometry_available, paged by the <c>Limit</c> and <c>Cursor</c> entries.
		/// </summary>
		private object HrRestBuildGeometryAvailable(Dictionary<String, object> ex)
		{
			// The page size falls back to HrRestMaxCapturedErrors unless Limit is a boxed int; a
			// long or a string Limit is ignored.
			int limit = HrRestMaxCapturedErrors;
			if (ex.TryGetValue("Limit", out var limitRaw) && limitRaw is int li)
				limit = li;
			// The cursor is a decimal offset into the catalog array; a missing, unparsable or
			// negative cursor starts at 0.
			String? cursor = ex.TryGetValue("Cursor", out var curRaw) ? curRaw as String : null;
			int offset = 0;
			if (!String.IsNullOrEmpty(cursor) && int.TryParse(cursor, out var curOffs) && curOffs >= 0)
				offset = curOffs;

			IGeometryManager? geoMgr = GeometryManager;
			// With no manager, an empty page with total 0 and no next cursor is returned instead
			// of an error.
			if (geoMgr == null)
				return new
				{
					geometries = Array.Empty<object>(),
					total = 0,
					nextCursor = (string?)null,
				};

			IGeometryDoc[]? ga = geoMgr.GetGeometries();
			// The total counts every catalog entry, including entries that are skipped below
			// because they are not rheology geometries.
			int total = ga?.Length ?? 0;
			List<object> geoms = new List<object>();
			int nextOffs = offset;
			if (ga != null)
			{
				// The loop ends when the array is exhausted or the page is full. A Limit of 0 or
				// less yields an empty page whose nextCursor is the unchanged offset, as long as
				// that offset is below total.
				for (int i = offset; i < ga.Length && geoms.Count < limit; i++)
				{
					IGeometryDoc gd = ga[i];
					// Skipped entries still advance the cursor, so one page can span more than
					// Limit array slots without repeating or losing entries on the next call.
					if (gd?.Geometry is not RheologyGeometry geom)
					{
						nextOffs = i + 1;
						continue;
					}
					geoms.Add(new
					{
						id = ((IAppDocMain)gd).Id.ToString(),
						name = geom.Name ?? "",
						type = HrRestMapGeometryType(geom),
					});
					nextOffs = i + 1;
				}
			}
			// Example: with 5 documents, Cursor "2" and Limit 2, indices 2 and 3 are emitted and
			// nextCursor is "4". The next call emits index 4, then nextOffs reaches 5, which
			// equals total, so nextCursor is null. An offset at or past total also gives null.
			String? nextCursor = nextOffs < total ? nextOffs.ToString() : null;
			return new
			{
				geometries = geoms.ToArray(),
				total,
				nextCursor,
			};
		}

		/// <summary>
		/// Both mounted and overrideActive mirror whether CurrentGeometry is non-null. The id comes
		/// separately from the selected document.
		/// </summary>
		private object HrRestBuildGeometryActiveSubsectionStatus()
		{
			RheologyGeometry? geomStatus = CurrentGeometry;
			bool ok = geomStatus != null;
			return new
			{
				mounted = ok,
				id = HrRestGetSelectedGeometryDocumentIdString(),
				name = geomStatus?.Name,
				type = geomStatus != null ? HrRestMapGeometryType(geomStatus) : null,
				overrideActive = ok,
			};
		}

		/// <summary>
		/// Only activeSubsection reflects live state; reserved and the axis-level mounted flag are
		/// constants.
		/// </summary>
		private object HrRestBuildGeometryAxisStatus()
		{
			return new
			{
				activeSubsection = HrRestBuildGeometryActiveSubsectionStatus(),
				reserved = 0,
				mounted = false,
			};
		}

		/// <summary>REST getVal geometry_active detail: full geometry spec for the mounted instance (or error JSON).</summary>
		private bool HrRestHandleGetGeometryActiveDetail(Dictionary<String, object> ex)
		{
			RheologyGeometry? geomMounted = CurrentGeometry;
			if (geomMounted == null)
			{
				// A missing mount is reported through error entries while the method still returns
				// true; errors travel in ex, not in the return value.
				ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
				ex["ErrorMessage"] = "No geometry is currently mounted.";
				return true;
			}
			// This timestamp is separate from the one the dimensions builder takes, so the two can
			// differ slightly.
			String ts = HrRestIsoNow();
			HrRestSetJson(
				ex,
				new
				{
					id = HrRestGetSelectedGeometryDocumentIdString(),
					name = geomMounted.Name ?? "",
					type = HrRestMapGeometryType(geomMounted),
					timestamp = ts,
					dimensions = HrRestBuildGeometryDimensionsFromGeometry(geomMounted),
					axis = new { type = HrRestMapGeometryType(geomMounted) },
				});
			return true;
		}

		/// <summary>Effective bob diameter for the active geometry (ParallelPlate / ConeAndPlate helpers or GetDimension for other types).</summary>
		private static double HrRestGetGeometryDiameterMeters(RheologyGeometry geom)
		{
			// Uses the typed Diameter properties where the concrete type is known. For any other
			// type it falls back to GetDimension with the parallel-plate diameter scalar id.
			if (geom is ParallelPlate p0)
				return p0.Diameter;
			if (geom is ConeAndPlate cp0)
				return cp0.Diameter;
			return geom.GetDimension(ParallelPlate.DiameterDimension.ScalarId);
		}

		private static double HrRestGetGeometryConeAngle(RheologyGeometry geom)
		{
			// Same pattern for the cone angle: the typed property for ConeAndPlate, otherwise
			// GetDimension with the generic Angle scalar id.
			if (geom is ConeAndPlate cp)
				return cp.Angle;
			return geom.GetDimension(RheologyScalarIds.Angle);
		}

		/// <summary>Builds <c>dimensions</c> for REST from the active geometry; shape depends on <c>type</c> and scalar buckets.</summary>
		private object HrRestBuildGeometryDimensionsFromGeometry(RheologyGeometry? geom)
		{
			// One timestamp is taken per call so that every dimension entry in a response carries
			// the same time.
			String ts = HrRestIsoNow();
			// A null geometry gives an empty JSON object, not an error.
			if (geom == null)
				return new { };
			switch (geom.Type)
			{
				// Units are fixed labels; values are passed through as the geometry getters return
				// them, with no conversion here.
				case GeometryType.ParallelPlate:
					return new
					{
						type = "parallelPlate",
						plateDiameter = new { value = HrRestGetGeometryDiameterMeters(geom), unit = "m", timestamp = ts },
						gapOffset = new { value = geom.GetDimension(RheologyScalarIds.TrimGap), unit = "m", timestamp = ts },
					};
				case GeometryType.ConeAndPlate:
					return new
					{
						type = "coneAndPlate",
						plateDiameter = new { value = HrRestGetGeometryDiameterMeters(geom), unit = "m", timestamp = ts },
						coneAngle = new { value = HrRestGetGeometryConeAngle(geom), unit = "rad", timestamp = ts },
						coneTruncation = new { value = geom.GetDimension(RheologyScalarIds.Truncation), unit = "m", timestamp = ts },
						gapOffset = new { value = geom.GetDimension(RheologyScalarIds.TrimGap), unit = "m", timestamp = ts },
					};
				// Both cylinder-bob variants share this shape, and the type string from
				// HrRestMapGeometryType tells them apart.
				case GeometryType.CustomCylinderBob:
				case GeometryType.CustomCylinderBobRevolutionMeasurement:
					return new
					{
						type = HrRestMapGeometryType(geom),
						bobLength = new { value = geom.GetDimension(RheologyScalarIds.GeometryBobLength), unit = "m", timestamp = ts },
						bobDiameter = new { value = geom.GetDimension(RheologyScalarIds.GeometryBobDiameter), unit = "m", timestamp = ts },
						cupDiameter = new { value = geom.GetDimension(RheologyScalarIds.GeometryCupDiameter), unit = "m", timestamp = ts },
						gapOffset = new { value = geom.GetDimension(RheologyScalarIds.TrimGap), unit = "m", timestamp = ts },
					};
				// TestGeometry and any unlisted type report only their type, with no dimensions.
				case GeometryType.TestGeometry:
				default:
					return new
					{
						type = HrRestMapGeometryType(geom),
					};
			}
		}

		#endregion

		#region HR REST geometry handlers

		/// <summary>
		/// Instantiates a geometry via <see cref="IGeometryFactory.Create"/>, wraps it in
		/// <see cref="GeometryDoc"/>, saves it to the user geometry directory (no app-level file dialog),
		/// adds it to the catalog, and optionally selects it as the mounted geometry (<c>selectActive</c> flag).
		/// </summary>
		private bool HrRestHandlePostGeometryCreate(Dictionary<String, object> ex)
		{
			// When the tab check fails, the handler stops and adds no error entries of its own.
			if (!HrRestTryEnsureExperimentTabForGeometry(ex))
				return true;
			String? bodyStr = ex.TryGetValue("Body", out var bodyRaw) ? bodyRaw as String : null;
			if (String.IsNullOrWhiteSpace(bodyStr))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is required.";
				return true;
			}
			JObject req;
			try
			{
				req = JObject.Parse(bodyStr);
			}
			catch (Newtonsoft.Json.JsonReaderException jre)
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is not valid JSON: " + jre.Message;
				return true;
			}
			String? typeStr = req["geometryType"]?.Value<String>();
			if (!HrRestTryParseGeometryTypeWire(typeStr, out GeometryType gType))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Missing or invalid 'geometryType'. Supported values: " + HrRestGeometryTypes.SupportedTypesDescription() + ".";
				return true;
			}

			// selectActive defaults to true unless the body holds a real JSON boolean; a string
			// such as "false" leaves it true.
			bool selectActive = req["selectActive"]?.Type == JTokenType.Boolean ? (bool)req["selectActive"] : true;

			IGeometryFactory? gfCreate = GeometryFactory;
			// The checks run in order: factory support for the type, then a concrete
			// GeometryManager (needed for AllowCreateNewGeometry and UserGeometryDirectory), then
			// whether the current state allows creation.
			if (gfCreate == null || !gfCreate.SupportsType(gType))
			{
				ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
				ex["ErrorMessage"] = "Geometry type '" + typeStr + "' is not supported on this instrument.";
				return true;
			}
			if (!(GeometryManager is GeometryManager gmCreate))
			{
				ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
				ex["ErrorMessage"] = "Geometry manager is not available.";
				return true;
			}
			if (!gmCreate.AllowCreateNewGeometry)
			{
				ex["ErrorCode"] = "STATE_TRANSITION_NOT_ALLOWED";
				ex["ErrorMessage"] = "Creating geometries is not allowed in the current instrument state.";
				return true;
			}

			RheologyGeometry? newGeom;
			GeometryDoc newDoc;
			try
			{
				// A factory result that is not a RheologyGeometry is reported the same way as a
				// null one.
				newGeom = gfCreate.Create(gType) as RheologyGeometry;
				if (newGeom == null)
				{
					ex["ErrorCode"] = "INVALID_PARAMETER";
					ex["ErrorMessage"] = "Could not create geometry of type '" + typeStr + "'.";
					return true;
				}
				String? name = req["name"]?.Value<String>();
				if (!String.IsNullOrWhiteSpace(name))
					newGeom.Name = name!.Trim();
				// Apply the geometry's default dimensions.
				(newGeom as IGeometryWizard)?.OnFinishNewGeometryWizard();

				// The document is stamped with this instrument's type before it is saved.
				newDoc = new GeometryDoc
				{
					Geometry = newGeom,
					InstrumentType = InstrumentType,
				};
				// The directory is checked after the geometry is built but before any save, so a
				// missing directory leaves nothing on disk and the catalog unchanged.
				String? userGmAfterBuild = gmCreate.UserGeometryDirectory;
				if (String.IsNullOrWhiteSpace(userGmAfterBuild))
				{
					ex["ErrorCode"] = "INVALID_PARAMETER";
					ex["ErrorMessage"] = "Geometry directory is not configured.";
					return true;
				}
				// The file is saved before the catalog update on the UI thread. If that later step
				// fails, the saved file remains without a catalog entry.
				newDoc.SaveAs(newDoc.NewFileName(userGmAfterBuild), null);
			}
			catch (DivideByZeroException dzMat)
			{
				ex["ErrorCode"] = "INTERNAL_ERROR";
				ex["ErrorMessage"] = "Failed to initialize geometry type '" + typeStr + "' (divide by zero in geometry constants). " + dzMat.Message;
				return true;
			}
			catch (Exception exCreate)
			{
				ex["ErrorCode"] = "INTERNAL_ERROR";
				ex["ErrorMessage"] = "Failed to create geometry type '" + typeStr + "': " + exCreate.Message;
				return true;
			}

			// Catalog changes run on the main window UI thread.
			if (!HrRestTryRunOnUiThread(() =>
			{
				// Adding and selecting run in one UI-thread call, so the new document is already
				// in the catalog when it is selected.
				gmCreate.AddGeometry(newDoc);
				if (selectActive)
				{
					gmCreate.SelectGeometryDoc(newDoc, 4096);
				}
			}, ex, out var uiErrCode, out var uiErrMessage))
			{
				ex["ErrorCode"] = uiErrCode;
				ex["ErrorMessage"] = uiErrMessage;
				return true;
			}
			// The mount is confirmed only when selection was requested. With selectActive false,
			// success does not depend on CurrentGeometry.
			if (selectActive && CurrentGeometry == null)
			{
				ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
				ex["ErrorMessage"] = "Geometry was created but could not be mounted as active.";
				return true;
			}
			HrRestSetJson(
				ex,
				new
				{
					id = newDoc.Id.ToString(),
					name = newGeom.Name ?? "",
					type = HrRestMapGeometryType(newGeom),
				});
			return true;
		}

		/// <summary>
		/// Removes a REST-created geometry document from the catalog, first selecting another
		/// geometry when the one being removed is the selected one.
		/// </summary>
		private bool HrRestHandlePostGeometryDelete(Dictionary<String, object> ex)
		{
			if (!HrRestTryEnsureExperimentTabForGeometry(ex))
				return true;
			String? bodyStr = ex.TryGetValue("Body", out var bodyRaw) ? bodyRaw as String : null;
			if (String.IsNullOrWhiteSpace(bodyStr))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is required.";
				return true;
			}
			JObject req;
			try
			{
				req = JObject.Parse(bodyStr);
			}
			catch (Newtonsoft.Json.JsonReaderException jre)
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is not valid JSON: " + jre.Message;
				return true;
			}
			// geometryId takes precedence; id is read only when geometryId is absent or null.
			String? idStr = req["geometryId"]?.Value<String>() ?? req["id"]?.Value<String>();
			if (String.IsNullOrWhiteSpace(idStr) || !Guid.TryParse(idStr, out Guid geoId))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Missing or invalid 'geometryId' (or 'id') in request body.";
				return true;
			}
			if (!(GeometryManager is GeometryManager gmDel))
			{
				ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
				ex["ErrorMessage"] = "Geometry manager is not available.";
				return true;
			}
			// Deletion is gated by the same AllowCreateNewGeometry flag as creation.
			if (!gmDel.AllowCreateNewGeometry)
			{
				ex["ErrorCode"] = "STATE_TRANSITION_NOT_ALLOWED";
				ex["ErrorMessage"] = "Deleting geometries is not allowed in the current instrument state.";
				return true;
			}
			IGeometryDoc? gd = gmDel.FindGeometry(geoId);
			if (gd == null || gd.Geometry == null)
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Geometry with id '" + idStr + "' was not found in the catalog.";
				return true;
			}
			String geoName = gd.Geometry.Name ?? String.Empty;
			// Only geometries whose name starts with the verification prefix, compared without
			// regard to case, can be removed through this route.
			if (!geoName.StartsWith(HrRestVerificationGeometryNamePrefix, StringComparison.OrdinalIgnoreCase))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Geometry '" + geoName + "' was not created by HR REST verification and cannot be deleted via this route.";
				return true;
			}
			if (!HrRestTryRunOnUiThread(() =>
			{
				// An alternate is selected before the delete, so the document being removed is not
				// left as the current selection.
				HrRestSelectAlternateGeometryBeforeDelete(gmDel, gd);
				gmDel.DeleteGeometry(gd);
			}, ex, out var delErrCode, out var delErrMessage))
			{
				ex["ErrorCode"] = delErrCode;
				ex["ErrorMessage"] = delErrMessage;
				return true;
			}
			HrRestSetJson(
				ex,
				new
				{
					geometryId = geoId.ToString(),
					deleted = true,
				});
			return true;
		}

		/// <summary>
		/// If <paramref name="docToDelete"/> is the currently mounted geometry (or the selected catalog
		/// doc), selects another catalog doc so callers receive a valid mounted/active surface.
		/// </summary>
		private static void HrRestSelectAlternateGeometryBeforeDelete(GeometryManager gm, IGeometryDoc docToDelete)
		{
			if (gm == null || docToDelete == null)
				return;
			IGeometryDoc? sel = gm.SelectedGeometryDoc;
			// The alternate search runs when the document is the selected one or its geometry is
			// the selected geometry; otherwise selection is left alone.
			if (sel != docToDelete && gm.SelectedGeometry != docToDelete.Geometry)
				return;
			IGeometryDoc[]? all = gm.GetGeometries();
			if (all == null)
				return;
			// The first other non-null document in catalog order is chosen. If there is none, the
			// selection is unchanged and the delete still proceeds.
			foreach (IGeometryDoc q in all)
			{
				if (q == null || q == docToDelete)
					continue;
				gm.SelectGeometryDoc(q, 4096);
				break;
			}
		}

		private bool HrRestHandlePutGeometryActive(Dictionary<String, object> ex)
		{
			if (!HrRestTryEnsureExperimentTabForGeometry(ex))
				return true;
			String? bodyStr = ex.TryGetValue("Body", out var bodyRaw) ? bodyRaw as String : null;
			if (String.IsNullOrWhiteSpace(bodyStr))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is required.";
				return true;
			}
			// A malformed body is reported as INVALID_PARAMETER, like the create and delete handlers.
			JObject req;
			try
			{
				req = JObject.Parse(bodyStr);
			}
			catch (Newtonsoft.Json.JsonReaderException jre)
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is not valid JSON: " + jre.Message;
				return true;
			}
			String? idStr = req["geometryId"]?.Value<String>() ?? req["id"]?.Value<String>();
			if (String.IsNullOrWhiteSpace(idStr) || !Guid.TryParse(idStr, out Guid geoId))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Missing or invalid 'id' (or 'geometryId') in request body.";
				return true;
			}
			IGeometryManager? gm = GeometryManager;
			// Unlike create and delete, mounting needs only the interface and does not check
			// AllowCreateNewGeometry.
			if (gm == null)
			{
				ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
				ex["ErrorMessage"] = "Geometry manager is not available.";
				return true;
			}
			IGeometryDoc? gd = gm.FindGeometry(geoId);
			if (gd == null)
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Geometry with id '" + idStr + "' was not found in the catalog.";
				return true;
			}
			if (!HrRestTryRunOnUiThread(
				() => gm.SelectGeometryDoc(gd, 4096),
				ex,
				out var selErrCode,
				out var selErrMessage))
			{
				ex["ErrorCode"] = selErrCode;
				ex["ErrorMessage"] = selErrMessage;
				return true;
			}
			// Selection alone is not trusted; CurrentGeometry is read after the UI call to confirm
			// the geometry really mounted.
			if (CurrentGeometry == null)
			{
				ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
				ex["ErrorMessage"] = "Geometry was not mounted.";
				return true;
			}
			// Success is an empty JSON object; the caller reads the active geometry separately if
			// it needs details.
			HrRestSetJson(ex, new { });
			return true;
		}

		private bool HrRestHandleGetGeometryActiveDimensions(Dictionary<String, object> ex)
		{
			RheologyGeometry? geomDim = CurrentGeometry;
			if (geomDim == null)
			{
				ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
				ex["ErrorMessage"] = "No geometry is currently mounted.";
				return true;
			}
			HrRestSetJson(ex, HrRestBuildGeometryDimensionsFromGeometry(geomDim));
			return true;
		}

		private bool HrRestHandlePutGeometryActiveDimensions(Dictionary<String, object> ex)
		{
			RheologyGeometry? geomPatch = CurrentGeometry;
			if (geomPatch == null)
			{
				ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
				ex["ErrorMessage"] = "No geometry is currently mounted.";
				return true;
			}
			String? bodyStr = ex.TryGetValue("Body", out var bodyRaw) ? bodyRaw as String : null;
			if (String.IsNullOrWhiteSpace(bodyStr))
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is required.";
				return true;
			}
			// Keys are applied one by one in the order below. If a later key fails conversion,
			// dimensions written by earlier keys stay changed while an error is returned.
			try
			{
				JObject jo = JObject.Parse(bodyStr);
				HrRestSetGeometryDimensionIfPresent(geomPatch, jo, "plateDiameter", RheologyScalarIds.Diameter);
				HrRestSetGeometryDimensionIfPresent(geomPatch, jo, "coneAngle", RheologyScalarIds.Angle);
				HrRestSetGeometryDimensionIfPresent(geomPatch, jo, "coneTruncation", RheologyScalarIds.Truncation);
				HrRestSetGeometryDimensionIfPresent(geomPatch, jo, "bobLength", RheologyScalarIds.GeometryBobLength);
				HrRestSetGeometryDimensionIfPresent(geomPatch, jo, "bobDiameter", RheologyScalarIds.GeometryBobDiameter);
				HrRestSetGeometryDimensionIfPresent(geomPatch, jo, "cupDiameter", RheologyScalarIds.GeometryCupDiameter);
				HrRestSetGeometryDimensionIfPresent(geomPatch, jo, "gapOffset", RheologyScalarIds.TrimGap);
			}
			catch (Exception pe) when (pe is Newtonsoft.Json.JsonReaderException or FormatException or InvalidCastException)
			{
				ex["ErrorCode"] = "INVALID_PARAMETER";
				ex["ErrorMessage"] = "Request body is not valid: " + pe.Message;
				return true;
			}

			HrRestSetJson(ex, new { });
			return true;
		}

		/// <summary>
		/// Unlike the other active-geometry getters, this one reports no error when nothing is
		/// mounted.
		/// </summary>
		private bool HrRestHandleGetGeometryActiveCalibration(Dictionary<String, object> ex)
		{
			RheologyGeometry? calcGeom = CurrentGeometry;
			String calcTS = HrRestIsoNow();
			HrRestSetJson(
				ex,
				new
				{
					geometryType = calcGeom != null ? HrRestMapGeometryType(calcGeom) : "parallelPlate",
					timestamp = calcTS,
				});
			return true;
		}

		#endregion
	}
}
