/*
 * Gives managed callers access to a native thermodynamic module through the Subroutine entry
 * points. Each public method follows the same path: it allocates output buffers, turns strings and
 * bools into fixed-size byte or int arrays, and calls one native routine inside a
 * DllOperation.Enter() scope. It then turns the returned error code and alert slots into DllError,
 * DllWarning or CalculationError entries on the caller's message queue. Database and feed methods
 * read and write stored component, pair and feed data. Calculation methods run flashes, envelopes,
 * solubility and hydrate searches. The phase getters take no feed or state argument, so they read
 * whatever phase data the native module currently holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using System.Text.Json;

using ThermoFAST.Physical;
using ThermoFAST.Message;
using ThermoFAST.PhaseEnvelope;

namespace ThermoFAST.Dll
{
	/// <summary>
	/// This class contains a set of functions to call the thermodynamic module wrapped in the DLL.
	/// </summary>
	static public class Wrapper
	{
		/// <summary>
		/// Phase flag indices for <see cref="GetPhaseFlag"/>, read by <see cref="Flash.HydratePropertiesTable"/>.
		/// </summary>
		public enum Flags
		{
			IsHydrate = 4
		}

		/// <summary>
		/// Hydrate phase vector indices for <see cref="GetPhaseVector"/>, read by <see cref="Flash.HydratePropertiesTable"/>.
		/// </summary>
		public enum Parameters
		{
			HydrationNumber = 5,
			SmallCageOccupancy = 6,
			LargeCageOccupancy = 7
		}

		/// <summary>
		/// Reads exactly <see cref="Constant.TF_N_ALERTS"/> slots, matching the alert buffers of that
		/// size passed to every native call. A shorter array throws. Zero entries mean no alert.
		/// </summary>
		public static void ProcessAlerts(int[] alerts, Queue<Message.Message> messages)
		{
			for (int i = 0; i < Constant.TF_N_ALERTS; i++)
			{
				if (alerts[i] != 0)
					messages.Enqueue(new DllWarning(alerts[i]));
			}
		}
		#region Database inquiry

		/// <summary>
		/// Reads the attribute's name into a 64-byte ASCII buffer. Any nonzero errorCode returns an
		/// empty string rather than decoding a buffer the native call may have left partly filled.
		/// </summary>
		public static string GetComponentAttributeName(int attributeType, int attributeIndex)
		{
			var name = new byte[64];
			byte[] symbol = new byte[64];
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_component_attribute_info_c(ref attributeType, ref attributeIndex, name, symbol, ref errorCode);
			}

			if (errorCode != 0)
				return "";

			return Utility.AsciiByteArrayToString(name);
		}

		/// <summary>
		/// Works like GetComponentAttributeName, but for phase attributes: it returns the decoded
		/// name, or "" when the native call reports an error.
		/// </summary>
		public static string GetPhaseAttributeName(int attributeType, int attributeIndex)
		{
			var name = new byte[64];
			byte[] symbol = new byte[64];
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_attribute_info_c(ref attributeType, ref attributeIndex, name, symbol, ref errorCode);
			}

			if (errorCode != 0)
				return "";

			return Utility.AsciiByteArrayToString(name);
		}

		/// <summary>
		/// Returns NaN on a nonzero errorCode, so callers can treat NaN as "no value" without
		/// checking a separate status.
		/// </summary>
		public static double GetComponentProperty(int propertyIndex, int componentIndex)
		{
			double val = double.NaN;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_component_property_c(ref propertyIndex, ref componentIndex, ref val, ref errorCode);
			}

			if (errorCode != 0)
				return double.NaN;

			return val;
		}

		public static void SetComponentProperty(int propertyIndex, int componentIndex, double value)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_component_property_c(ref propertyIndex, ref componentIndex, ref value, ref errorCode);
			}
		}

		/// <summary>
		/// Returns 0 when the native call fails, so a stored parameter of 0 and a failed read give
		/// the same result.
		/// </summary>
		public static int GetComponentParameter(int parameterIndex, int componentIndex)
		{
			int val = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_component_parameter_c(ref parameterIndex, ref componentIndex, ref val, ref errorCode);
			}

			if (errorCode != 0)
				return 0;

			return val;
		}

		public static void SetComponentParameter(int parameterIndex, int componentIndex, int value)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_component_parameter_c(ref parameterIndex, ref componentIndex, ref value, ref errorCode);
			}
		}

		/// <summary>
		/// Any nonzero native value maps to true. errorCode is not consulted, so the result depends
		/// only on val, which starts at 0 (false).
		/// </summary>
		public static bool GetComponentFlag(int flagIdx, int componentIndex)
		{
			int val = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_component_flag_c(ref flagIdx, ref componentIndex, ref val, ref errorCode);
			}

			return val != 0;
		}

		public static void SetComponentFlag(int flagIdx, int componentIndex, bool value)
		{
			// The native routine takes flags as integers, so true and false are sent as 1 and 0.
			int val = value ? 1 : 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_component_flag_c(ref flagIdx, ref componentIndex, ref val, ref errorCode);
			}
		}

		/// <summary>
		/// Uses the same 64-byte ASCII buffer size as the attribute-name readers. The result is ""
		/// on error and the decoded text otherwise.
		/// </summary>
		public static string GetComponentString(int stringIndex, int componentIndex)
		{
			byte[] bytes = new byte[64];
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_component_string_c(ref stringIndex, ref componentIndex, bytes, ref errorCode);
			}

			if (errorCode != 0)
				return "";

			return Utility.AsciiByteArrayToString(bytes);
		}

		public static void SetComponentString(int stringIndex, int componentIndex, string value)
		{
			// The string is packed into 64 bytes, the same width GetComponentString reads back.
			byte[] bytes = Utility.StringToAsciiByteArray(value, 64);
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_component_string_c(ref stringIndex, ref componentIndex, bytes, ref errorCode);
			}
		}

		/// <summary>
		/// The returned array always has length n and is passed to the native call as its output
		/// buffer. Entries the call does not write stay 0.0, and errorCode is not checked here.
		/// </summary>
		public static double[] GetComponentPropertyVector(int propertyVectorIndex, int n, int componentIndex)
		{
			var val = new double[n];
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_component_property_vector_c(ref propertyVectorIndex, ref n, ref componentIndex, val, ref errorCode);
			}

			return val;
		}

		public static void SetComponentPropertyVector(int propertyVectorIndex, int n, int componentIndex, double[] value)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_component_property_vector_c(ref propertyVectorIndex, ref n, ref componentIndex, value, ref errorCode);
			}
		}

		// binary systems
		public static double GetBinaryProperty(int propertyIndex, int componentIndex1, int componentIndex2)
		{
			// Pair lookups follow the single-component pattern, with two component indices. A
			// nonzero errorCode yields NaN.
			double val = double.NaN;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_binary_property_c(ref propertyIndex, ref componentIndex1, ref componentIndex2, ref val, ref errorCode);
			}

			if (errorCode != 0)
				return double.NaN;

			return val;
		}

		public static void SetBinaryProperty(int propertyIndex, int componentIndex1, int componentIndex2, double value)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_binary_property_c(ref propertyIndex, ref componentIndex1, ref componentIndex2, ref value, ref errorCode);
			}
		}

		/// <summary>
		/// An integer parameter for the component pair. It returns 0 when the native call reports
		/// an error.
		/// </summary>
		public static int GetBinaryParameter(int propertyIndex, int componentIndex1, int componentIndex2)
		{
			int val = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_binary_parameter_c(ref propertyIndex, ref componentIndex1, ref componentIndex2, ref val, ref errorCode);
			}

			if (errorCode != 0)
				return 0;

			return val;
		}

		/// <summary>
		/// Works like GetComponentPropertyVector, but for a component pair: the result has length
		/// n, and entries left unwritten stay 0.0.
		/// </summary>
		public static double[] GetBinaryPropertyVector(int propertyVectorIndex, int n, int componentIndex1, int componentIndex2)
		{
			var val = new double[n];
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_binary_property_vector_c(ref propertyVectorIndex, ref n, ref componentIndex1, ref componentIndex2, val, ref errorCode);
			}

			return val;
		}

		public static void SetBinaryPropertyVector(int propertyVectorIndex, int n, int componentIndex1, int componentIndex2, double[] value)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_binary_property_vector_c(ref propertyVectorIndex, ref n, ref componentIndex1, ref componentIndex2, value, ref errorCode);
			}
		}
		#endregion

		#region User feed handling

		/// <summary>
		/// A feed-level integer setting. A nonzero errorCode makes the method return 0.
		/// </summary>
		public static int GetFeedParameter(int parameterIndex)
		{
			int val = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_feed_parameter_c(ref parameterIndex, ref val, ref errorCode);
			}

			if (errorCode != 0)
				return 0;

			return val;
		}

		public static void SetFeedParameter(int parameterIndex, int value)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_feed_parameter_c(ref parameterIndex, ref value, ref errorCode);
			}
		}

		#endregion

		#region Phase data handling

		/// <summary>
		/// The count is returned as written by the native call. It starts at 0, and errorCode is
		/// not checked.
		/// </summary>
		public static int GetPhaseCount()
		{
			// this is used as pre-allocated memory to hold
			// the wrapped function output
			int val = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_count_c(ref val, ref errorCode);
			}

			return val;
		}

		/// <summary>
		/// basisId picks the basis the native routine reports the property in. val starts at NaN
		/// and is returned without looking at errorCode.
		/// </summary>
		public static double GetPhaseProperty(int propertyIndex, int phaseIndex, int basisId)
		{
			// this is used as pre-allocated memory to hold
			// the wrapped function output
			double val = double.NaN;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_property_c(ref propertyIndex, ref phaseIndex, ref basisId, ref val, ref errorCode);
			}

			return val;
		}

		public static int GetPhaseParameter(int parameterIndex, int phaseIndex)
		{
			// this is used as pre-allocated memory to hold
			// the wrapped function output
			int val = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_parameter_c(ref parameterIndex, ref phaseIndex, ref val, ref errorCode);
			}

			return val;
		}

		/// <summary>
		/// The flag index is usually a value from the Flags enum, such as Flags.IsHydrate = 4. A
		/// nonzero native value gives true.
		/// </summary>
		public static bool GetPhaseFlag(int flagIdx, int phaseIdx)
		{
			var val = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_flag_c(ref flagIdx, ref phaseIdx, ref val, ref errorCode);
			}

			return val != 0;
		}

		/// <summary>
		/// Returns "" unless the native call reports success, in which case the 64-byte buffer is
		/// decoded as ASCII.
		/// </summary>
		public static string GetPhaseString(int stringIdx, int phaseIdx)
		{
			byte[] bytes = new byte[64];
			int errorCode = 0;
			string s;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_string_c(ref stringIdx, ref phaseIdx, bytes, ref errorCode);
			}

			s = "";
			if (errorCode == 0)
			{
				s = Utility.AsciiByteArrayToString(bytes);
			}

			return s;
		}

		/// <summary>
		/// The basis comes from the caller's UnitSet, so values arrive already on the requested
		/// basis. Only pressure needs a unit conversion afterwards.
		/// </summary>
		public static double[] GetPhaseVector(int vectorIndex, int n, int phaseIndex, UnitSet units)
		{
			var vector = new double[n];
			int errorCode = 0;
			var basisId = units.Basis.Id;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_property_vector_c(ref vectorIndex, ref n, ref phaseIndex, ref basisId, vector, ref errorCode);
			}

			// Vector index 3 is returned in megapascals and converted element by element into
			// units.PressureUnit. For example, 0.1 MPa becomes 1 bar when the unit set uses bar.
			// Every other index is returned as delivered.
			if (vectorIndex == 3)
			{
				for (int i = 0; i < vector.Length; i++)
				{
					vector[i] = Unit.Convert(vector[i], Unit.Megapascals, units.PressureUnit);
				}
			}

			return vector;
		}

		public static double[,] GetPhaseMatrix(int matrixIndex, int nRows, int nCols, int phaseIndex, UnitSet units)
		{
			// The native buffer is allocated with its dimensions swapped, [nCols, nRows], and
			// transposed below so callers index rows first. For example, with nRows = 2 and nCols
			// = 3, result[1, 2] is read from matrix[2, 1].
			var matrix = new double[nCols, nRows];
			int errorCode = 0;
			var basisId = units.Basis.Id;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_phase_property_matrix_c(ref matrixIndex, ref nRows, ref nCols, ref phaseIndex, ref basisId, matrix, ref errorCode);
			}

			var result = new double[nRows, nCols];

			for (int i = 0; i < nRows; ++i)
			{
				for (int j = 0; j < nCols; ++j)
					result[i, j] = matrix[j, i];
			}

			return result;
		}

		#endregion // phase data handling

		/// <summary>
		/// Clears the feed held by the native module. On failure, a DllError carrying the code is
		/// queued and false is returned.
		/// </summary>
		public static bool ResetUserFeed(Queue<Message.Message> messages)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_reset_user_feed_c(ref errorCode);
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		/// <summary>
		/// A failed native call counts as "not valid", so false can mean either an invalid id or an
		/// error.
		/// </summary>
		public static bool IsValidFeedFluidModel(int id)
		{
			int value = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_is_valid_feed_fluid_model_c(ref id, ref value, ref errorCode);
			}

			if (errorCode != 0)
				return false;

			return value != 0;
		}

		public static bool IsValidFeedTransportModel(int id)
		{
			int value = 0;
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_is_valid_feed_transport_model_c(ref id, ref value, ref errorCode);
			}

			if (errorCode != 0)
				return false;

			return value != 0;
		}

		/// <summary>
		/// The canFormSolid array is sent as ints (1 or 0), one per entry, alongside the component
		/// ids. nBuiltin tells the native routine how many entries to read.
		/// </summary>
		public static bool SetFeedBuiltinComponents(int nBuiltin, int[] compIds, bool[] canFormSolid, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			var cfsInt = Utility.BoolToIntArray(canFormSolid);

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_feed_builtin_comps_c(ref nBuiltin, compIds, cfsInt, ref errorCode);
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		public static bool SetFeedPseudocomponents(int nPseudo, double[,] props, string[] names, string[] types, Queue<Message.Message> messages)
		{
			int result = 0;
			// Names and types are each packed into a two-dimensional byte array with nPseudo rows
			// and 64 bytes per entry, matching the 64-byte strings used elsewhere.
			var nameBytes = Utility.AsciiStringArrayTo2DByteArray(names, 64, nPseudo);
			var typeBytes = Utility.AsciiStringArrayTo2DByteArray(types, 64, nPseudo);

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_feed_pseudo_comps_c(ref nPseudo, props, nameBytes, typeBytes, ref result);
			}

			if (result != 0)
			{
				messages.Enqueue(new DllError(result));
				return false;
			}

			return true;
		}

		public static bool SetFeedCustomComponents(int nCustom, string[] names, double[,] props, bool[] canFormSolid, Queue<Message.Message> messages)
		{
			int result = 0;
			// All names go across as one ASCII byte string separated by '|', together with its
			// total length. For example, {"A", "BC"} becomes "A|BC" with nameLength 4.
			var joined = Encoding.ASCII.GetBytes(string.Join("|", names));
			int nameLength = joined.Length;
			int[] cfsInt = Utility.BoolToIntArray(canFormSolid);

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_feed_custom_comps_c(ref nCustom, ref nameLength, joined, props, cfsInt, ref result);
			}

			if (result != 0)
			{
				messages.Enqueue(new DllError(result));
				return false;
			}

			return true;
		}

		/// <summary>
		/// nComps tells the native routine how many weights to read from the array.
		/// </summary>
		public static bool SetFeedWeights(int nComps, double[] weights, Queue<Message.Message> messages)
		{
			int result = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_feed_weights_c(ref nComps, weights, ref result);
			}

			if (result != 0)
			{
				messages.Enqueue(new DllError(result));
				return false;
			}

			return true;
		}

		/// <summary>
		/// All five model ids are set in one call. A nonzero code queues a DllError and returns
		/// false.
		/// </summary>
		public static bool SetFeedModels(int fluidModelId, int solidModelId, int transportModelId, int hydrateModelId, int hydrateTypeId, Queue<Message.Message> messages)
		{
			int errorCode = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_set_feed_models_c(ref fluidModelId, ref solidModelId, ref transportModelId, ref hydrateModelId, ref hydrateTypeId, ref errorCode);
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		public static bool GetFeedModels(out int fluidModelId, out int solidModelId, out int transportModelId, out int hydrateModelId, out int hydrateTypeId, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			// The out values are zeroed first because C# requires them to be assigned, and they
			// are then passed by ref to the native routine. A failed call can therefore still
			// leave native-written or zero values behind.
			fluidModelId = 0;
			solidModelId = 0;
			transportModelId = 0;
			hydrateModelId = 0;
			hydrateTypeId = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_feed_models_c(ref fluidModelId, ref solidModelId, ref transportModelId, ref hydrateModelId, ref hydrateTypeId, ref errorCode);
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same shape as GetFeedModels, but reads the module's default model ids instead of the
		/// current feed's.
		/// </summary>
		public static bool GetDefaultModels(out int fluidModelId, out int solidModelId, out int transportModelId, out int hydrateModelId, out int hydrateTypeId, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			fluidModelId = 0;
			solidModelId = 0;
			transportModelId = 0;
			hydrateModelId = 0;
			hydrateTypeId = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_default_models_c(ref fluidModelId, ref solidModelId, ref transportModelId, ref hydrateModelId, ref hydrateTypeId, ref errorCode);
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		public static bool UserFeedToJson(string fileName, Queue<Message.Message> messages)
		{
			// The file name is packed into a 256-byte ASCII buffer. An exception from the native
			// call becomes a generic DllError, while a returned code becomes a DllError carrying
			// that code.
			byte[] bytes = Utility.StringToAsciiByteArray(fileName, 256);
			int errorCode = 0;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_user_feed_to_json_c(bytes, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Works like UserFeedToJson, but calls the state export routine. It has the same 256-byte
		/// name buffer and the same two failure paths.
		/// </summary>
		public static bool UserStateToJson(string fileName, Queue<Message.Message> messages)
		{
			byte[] bytes = Utility.StringToAsciiByteArray(fileName, 256);
			int errorCode = 0;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_user_state_to_json_c(bytes, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		/// <summary>
		/// The native routine returns no error code; any nonzero value counts as valid.
		/// </summary>
		public static bool LicenceValid()
		{
			int val = 0;

			using (DllOperation.Enter())
			{
				Subroutine.tf_license_valid_c(ref val);
			}

			return val != 0;
		}

		/// <summary>
		/// Turns a status code into text from a 256-byte ASCII buffer. The envelope methods call it
		/// to build their "incomplete" warnings.
		/// </summary>
		public static string ErrorMessage(int errorCode)
		{
			byte[] msgBytes = new byte[256];

			using (DllOperation.Enter())
			{
				Subroutine.tf_get_status_message_c(ref errorCode, msgBytes);
			}

			return Utility.AsciiByteArrayToString(msgBytes);
		}

		/// <summary>
		/// Returns one value per entry in an array of length n. If the native call fails, every
		/// entry is set to NaN, and the code is handed back through errorCode instead of a message
		/// queue.
		/// </summary>
		public static double[] FreezingPropensities(double p, double T, int n, out int errorCode)
		{
			errorCode = 0;
			var values = new double[n];

			using (DllOperation.Enter())
			{
				Subroutine.tf_freezing_propensity_c(ref p, ref T, ref n, values, ref errorCode);
			}

			if (errorCode != 0)
			{
				for (int i = 0; i < n; i++)
					values[i] = double.NaN;
			}

			return values;
		}

		public static bool FlashQuality(int flashType, double fixedValue, double quality, int qualityBasis, out int nPhases, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];
			nPhases = 0;

			try
			{
				using (DllOperation.Enter())
				{
					// Only the Pq and Tq flash types are handled here; any other type fails with a
					// calculation error without calling native code.
					if (flashType == (int)ThermoFAST.Enum.FlashType.Pq)
						Subroutine.tf_flash_pq_c(ref fixedValue, ref quality, ref qualityBasis, ref nPhases, alerts, ref errorCode);
					else if (flashType == (int)ThermoFAST.Enum.FlashType.Tq)
						Subroutine.tf_flash_tq_c(ref fixedValue, ref quality, ref qualityBasis, ref nPhases, alerts, ref errorCode);
					else
					{
						// This return happens inside the using block, so the DllOperation scope is
						// still disposed before the method exits.
						messages.Enqueue(new CalculationError());
						return false;
					}
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			// check for critical error
			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));

				return false;
			}

			// check for trivial calculation error
			if (nPhases == 0)
			{
				messages.Enqueue(new CalculationError());

				return false;
			}

            // Alerts are reported only when the flash succeeds with at least one phase.
            ProcessAlerts(alerts, messages);

			return true;
		}

		/// <summary>
		/// Passes the flash type and both fixed variables straight to the native routine. The
		/// outcome is checked in order: an exception gives a generic DllError, a nonzero code gives
		/// a DllError with that code, and zero phases gives a CalculationError. Only when all three
		/// pass are the alerts processed.
		/// </summary>
		public static bool Flash(int flashType, double var1, double var2, out int nPhases, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];
			nPhases = 0;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_flash_c(ref flashType, ref var1, ref var2, ref nPhases, alerts, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			// check for critical error
			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));

				return false;
			}

			// check for trivial calculation error
			if (nPhases == 0)
			{
				messages.Enqueue(new CalculationError());

				return false;
			}

            ProcessAlerts(alerts, messages);

			return true;
		}

		public static bool PhaseEnvelopeVle(double Tmin, double Tmax, double pmin, double pmax, int nMax, out double[,] bubbleCurve, out double[,] dewCurve, out double[] criticalPoint, out int nBubble, out int nDew, Queue<Message.Message> messages)
		{
			// The outs start as empty 3-by-0 arrays and NaN critical values, so a rejected point
			// count still leaves non-null outputs.
			bubbleCurve = new double[3, 0];
			dewCurve = new double[3, 0];
			criticalPoint = new double[] { double.NaN, double.NaN, double.NaN };
			nBubble = 0;
			nDew = 0;

			// Checks that nMax is between 1 and CurveLimits.MaximumPoints before any nMax-sized
			// buffers are allocated.
			if (!CurveLimits.ValidatePointCount(nMax, messages, 1, "Maximum points per curve", CurveLimits.MaximumPoints))
				return false;

			// Each curve is a 3-by-nMax buffer, and nBubble and nDew report how many columns were
			// filled.
			bubbleCurve = new double[3, nMax];
			dewCurve = new double[3, nMax];

			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];
			bool contentAvailableBeforeError;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_phase_env_vle_c(ref Tmin, ref Tmax, ref pmin, ref pmax, ref nMax, bubbleCurve, dewCurve, criticalPoint, ref nBubble, ref nDew, alerts, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			// criticalPoint was preset to NaN, so a non-NaN first entry shows the native call
			// filled it. Any filled curve point or critical point counts as usable content, even
			// if an error follows.
			contentAvailableBeforeError = nBubble > 0 || nDew > 0 || !double.IsNaN(criticalPoint[0]);
			ProcessAlerts(alerts, messages);

			// check for critical error
			if (errorCode != 0)
			{
				// With partial content, an error is downgraded to a warning that includes the
				// status text, and the method still returns true. With no content, the same code
				// becomes a DllError.
				if (contentAvailableBeforeError)
					messages.Enqueue(new DllWarning("The phase envelope is incomplete. " + ErrorMessage(errorCode)));
				else
					messages.Enqueue(new DllError(errorCode));
			}
			else if (!contentAvailableBeforeError)
				messages.Enqueue(new DllWarning("No phase envelope points were found within the requested limits."));

			return contentAvailableBeforeError;
		}

		public static bool PhaseEnvelopeSfe(double pmin, double pmax, int nMax, out double[,] meltingCurve, out double[,] sublimationCurve, out int[] meltingSolid, out int[] sublimationSolid, out int nMelting, out int nSublimation, Queue<Message.Message> messages)
		{
			meltingCurve = new double[3, 0];
			sublimationCurve = new double[3, 0];
			meltingSolid = new int[0];
			sublimationSolid = new int[0];
			nMelting = 0;
			nSublimation = 0;

			if (!CurveLimits.ValidatePointCount(nMax, messages, 1, "Maximum points per curve", CurveLimits.MaximumPoints))
				return false;

			// Each solid curve gets nMax columns, plus a parallel int array of length nMax for the
			// per-point solid values.
			meltingCurve = new double[3, nMax];
			sublimationCurve = new double[3, nMax];
			meltingSolid = new int[nMax];
			sublimationSolid = new int[nMax];

			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_phase_env_sfe_c(ref pmin, ref pmax, ref nMax, meltingCurve, sublimationCurve, meltingSolid, sublimationSolid, ref nMelting, ref nSublimation, alerts, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			ProcessAlerts(alerts, messages);

			// Unlike PhaseEnvelopeVle, no critical point is involved. Success depends only on at
			// least one melting or sublimation point, and a clean run with none returns false
			// without any message.
			var hasCurves = nMelting > 0 || nSublimation > 0;

			if (errorCode != 0)
			{
				if (hasCurves)
					messages.Enqueue(new DllWarning("The solid-fluid envelope is incomplete. " + ErrorMessage(errorCode)));
				else
					messages.Enqueue(new DllError(errorCode));
			}

			return hasCurves;
		}

		public static bool PhaseEnvelopeFull(double Tmin, double Tmax, double pmin, double pmax, int nT, int nP, double tolT, double tolP, int maxPoints, int maxBoundaries, out double[,,] points, out string[] types, out int[] counts, out int nBoundaries, out int nEvaluations, Queue<Message.Message> messages, bool includeClassificationWarning = true)
		{
			// Passes CancellationToken.None and a null progress callback. CanBeCanceled is then
			// false, so MapPhaseBoundaries chooses the native entry point without progress.
			return PhaseEnvelopeFull(Tmin, Tmax, pmin, pmax, nT, nP, tolT, tolP, maxPoints, maxBoundaries, out points, out types, out counts, out nBoundaries, out nEvaluations, messages, CancellationToken.None, null, out _, includeClassificationWarning);
		}

		public static bool PhaseEnvelopeFull(double Tmin, double Tmax, double pmin, double pmax, int nT, int nP, double tolT, double tolP, int maxPoints, int maxBoundaries, out double[,,] points, out string[] types, out int[] counts, out int nBoundaries, out int nEvaluations, Queue<Message.Message> messages, CancellationToken cancellationToken, Action<Progress>? reportProgress, out bool cancelled, bool includeClassificationWarning = true)
		{
			// The full envelope uses Tmin–Tmax as the x range and pmin–pmax as the y range.
			// fixedValue 0 is passed, but the full-envelope routines do not receive it.
			return MapPhaseBoundaries(EnvelopeType.FullMultiphase, 0, Tmin, Tmax, pmin, pmax, nT, nP, tolT, tolP, maxPoints, maxBoundaries, out points, out types, out counts, out nBoundaries, out nEvaluations, messages, cancellationToken, reportProgress, out cancelled, includeClassificationWarning);
		}

		public static bool PhaseEnvelopeComposition(EnvelopeType type, double fixedValue, double minimum, double maximum, int nZ, int nY, double tolZ, double tolY, int maxPoints, int maxBoundaries, out double[,,] points, out string[] types, out int[] counts, out int nBoundaries, out int nEvaluations, Queue<Message.Message> messages, CancellationToken cancellationToken, Action<Progress>? reportProgress, out bool cancelled, bool includeClassificationWarning = true)
		{
			// Only the two composition diagram types are accepted; any other EnvelopeType throws
			// before any native work.
			if (type != EnvelopeType.TComposition && type != EnvelopeType.PComposition)
				throw new ArgumentException("A composition diagram type is required.", nameof(type));

			// x is fixed to 0–1, but the composition routines receive only fixedValue, the
			// minimum–maximum range as y, the grid counts and the tolerances. That 0–1 range is
			// not passed to them.
			return MapPhaseBoundaries(type, fixedValue, 0, 1, minimum, maximum, nZ, nY, tolZ, tolY, maxPoints, maxBoundaries, out points, out types, out counts, out nBoundaries, out nEvaluations, messages, cancellationToken, reportProgress, out cancelled, includeClassificationWarning);
		}

		/// <summary>
		/// Chooses one of six native boundary-mapping entry points by envelope type and by whether
		/// progress or cancellation is needed. It fills fixed-size boundary buffers and then
		/// decodes each boundary's label. Cancellation is reported through the cancelled out value
		/// rather than as an error. Any other error is reported as a warning or an error, depending
		/// on whether any boundaries were found.
		/// </summary>
		private static bool MapPhaseBoundaries(EnvelopeType type, double fixedValue, double xmin, double xmax, double ymin, double ymax, int nx, int ny, double tolX, double tolY, int maxPoints, int maxBoundaries, out double[,,] points, out string[] types, out int[] counts, out int nBoundaries, out int nEvaluations, Queue<Message.Message> messages, CancellationToken cancellationToken, Action<Progress>? reportProgress, out bool cancelled, bool includeClassificationWarning)
		{
			cancelled = false;
			points = new double[0, 2, 0];
			types = Array.Empty<string>();
			counts = Array.Empty<int>();
			nBoundaries = 0;
			nEvaluations = 0;

			// Checks point, boundary and grid limits before allocating, so an invalid request
			// returns false with empty, non-null outputs.
			if (!CurveLimits.ValidateBoundaryMap(maxPoints, maxBoundaries, nx, ny, messages))
				return false;

			// The points buffer is indexed [boundary, coordinate (x or y), point], and each
			// boundary label has a 64-byte slot in typeBytes.
			points = new double[maxBoundaries, 2, maxPoints];
			types = new string[maxBoundaries];
			counts = new int[maxBoundaries];
			byte[,] typeBytes = new byte[maxBoundaries, 64];
			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];

			Exception? callbackError = null;
			// The native routine calls this delegate during the run. Setting cancel to 1 asks it
			// to stop, which happens either on a cancellation request or when the callback itself
			// throws.
			Subroutine.ProgressPhaseEnvelope callback = (ref int eventId, ref int current, ref int total, ref int boundary, ref int boundaries, byte[] labelBytes, ref int evaluations, ref int cancel) =>
			{
				try
				{
					// Event id 0 is never forwarded to the caller, but the cancellation check
					// below runs for every event.
					if (eventId != 0 && reportProgress is not null)
					{
						// Labels come back space- or NUL-padded, so trailing padding is trimmed
						// before the label is reported.
						string label = System.Text.Encoding.ASCII.GetString(labelBytes).TrimEnd(' ', '\0');
						DllOperation.Report(reportProgress, new Progress(eventId, current, total, boundary, boundaries, label, evaluations));
					}

					if (cancellationToken.IsCancellationRequested)
						cancel = 1;
				}
				catch (Exception ex)
				{
					callbackError = ex;
					cancel = 1;
				}
			};

			try
			{
				// Progress entry points are used only when something listens or the token can
				// actually be cancelled. Otherwise the plain routines run without any callback.
				var useProgressEntryPoints = reportProgress is not null || cancellationToken.CanBeCanceled;
				if (type == EnvelopeType.TComposition)
				{
					if (useProgressEntryPoints)
					{
						using (DllOperation.Enter())
							Subroutine.tf_phase_env_t_composition_progress_c(ref fixedValue, ref ymin, ref ymax, ref nx, ref ny, ref tolX, ref tolY, ref maxPoints, ref maxBoundaries, points, typeBytes, counts, ref nBoundaries, ref nEvaluations, alerts, callback, ref errorCode);
					}
					else
					{
						using (DllOperation.Enter())
							Subroutine.tf_phase_env_t_composition_c(ref fixedValue, ref ymin, ref ymax, ref nx, ref ny, ref tolX, ref tolY, ref maxPoints, ref maxBoundaries, points, typeBytes, counts, ref nBoundaries, ref nEvaluations, alerts, ref errorCode);
					}
				}
				else if (type == EnvelopeType.PComposition)
				{
					if (useProgressEntryPoints)
					{
						using (DllOperation.Enter())
							Subroutine.tf_phase_env_p_composition_progress_c(ref fixedValue, ref ymin, ref ymax, ref nx, ref ny, ref tolX, ref tolY, ref maxPoints, ref maxBoundaries, points, typeBytes, counts, ref nBoundaries, ref nEvaluations, alerts, callback, ref errorCode);
					}
					else
					{
						using (DllOperation.Enter())
							Subroutine.tf_phase_env_p_composition_c(ref fixedValue, ref ymin, ref ymax, ref nx, ref ny, ref tolX, ref tolY, ref maxPoints, ref maxBoundaries, points, typeBytes, counts, ref nBoundaries, ref nEvaluations, alerts, ref errorCode);
					}
				}
				else if (!useProgressEntryPoints)
				{
					using (DllOperation.Enter())
						Subroutine.tf_phase_env_full_c(ref xmin, ref xmax, ref ymin, ref ymax, ref nx, ref ny, ref tolX, ref tolY, ref maxPoints, ref maxBoundaries, points, typeBytes, counts, ref nBoundaries, ref nEvaluations, alerts, ref errorCode);
				}
				else
				{
					using (DllOperation.Enter())
						Subroutine.tf_phase_env_full_progress_c(ref xmin, ref xmax, ref ymin, ref ymax, ref nx, ref ny, ref tolX, ref tolY, ref maxPoints, ref maxBoundaries, points, typeBytes, counts, ref nBoundaries, ref nEvaluations, alerts, callback, ref errorCode);
				}

				// Keeps the callback delegate reachable until the native call has returned, so the
				// garbage collector cannot reclaim it while native code may still call it.
				GC.KeepAlive(callback);

				// A callback failure takes priority over every other result: any partial
				// boundaries and alerts are discarded, and a generic DllError is reported.
				if (callbackError is not null)
				{
					messages.Enqueue(new DllError());
					return false;
				}

				// Code 1 is treated as a cancelled run. The method returns false with cancelled
				// set, queues no message, and leaves the labels undecoded.
				if (errorCode == 1)
				{
					cancelled = true;
					return false;
				}

				// Each boundary's 64-byte label row is copied into a one-dimensional buffer so it
				// can be decoded as ASCII and trimmed. Only the first nBoundaries rows are
				// decoded, and later entries stay null.
				var labelBuffer = new byte[64];
				for (int i = 0; i < nBoundaries; i++)
				{
					for (int j = 0; j < labelBuffer.Length; j++)
						labelBuffer[j] = typeBytes[i, j];

					types[i] = System.Text.Encoding.ASCII.GetString(labelBuffer).TrimEnd(' ', '\0');
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			// The alert slots are scanned here directly instead of through ProcessAlerts. That
			// lets alert code 71207 be skipped when includeClassificationWarning is false, while
			// every other nonzero alert is still queued.
			foreach (int alert in alerts)
			{
				if (alert != 0 && (includeClassificationWarning || alert != 71207))
					messages.Enqueue(new DllWarning(alert));
			}

			// Same rule as the other envelopes: an error after at least one boundary becomes a
			// warning with the status text, and an error with no boundaries becomes a DllError.
			if (errorCode != 0)
			{
				if (nBoundaries > 0)
					messages.Enqueue(new DllWarning("The multiphase boundaries are incomplete. " + ErrorMessage(errorCode)));
				else
					messages.Enqueue(new DllError(errorCode));
			}

			return nBoundaries > 0;
		}

		/// <summary>
		/// Only the transition count is returned here. A nonzero code returns false before the
		/// alerts are read.
		/// </summary>
		public static bool SolidTransitions(double pressure, out int nTransitions, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];
			nTransitions = 0;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_find_solid_transitions_c(ref pressure, ref nTransitions, alerts, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			ProcessAlerts(alerts, messages);

			return true;
		}

		/// <summary>
		/// messages may be null, in which case failures only show up in the return value and alerts
		/// are dropped.
		/// </summary>
		public static bool Solubility(int soluteIdx, double pressure, double temperature, out double molarSolubility, out double massSolubility, Queue<Message.Message>? messages)
		{
			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];
			molarSolubility = 0;
			massSolubility = 0;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_solubility_c(ref soluteIdx, ref pressure, ref temperature, ref molarSolubility, ref massSolubility, alerts, ref errorCode);
				}
			}
			catch
			{
				messages?.Enqueue(new DllError());
				return false;
			}

			if (errorCode != 0)
			{
				messages?.Enqueue(new DllError(errorCode));
				return false;
			}

			// ProcessAlerts needs a queue, so alerts are processed only when the caller supplied
			// one.
			if (messages != null)
				ProcessAlerts(alerts, messages);

			return true;
		}

		/// <summary>
		/// The native call takes waxOnly as an int (1 or 0), and the curve is returned as a 4-by-n
		/// array. This call has no alert buffer, so only the error code is checked.
		/// </summary>
		public static bool SolidPrecipitationCurve(double pmin, double pmax, double Tmin, double Tmax, int n, bool waxOnly, out double[,] points, Queue<Message.Message> messages)
		{
			int iWaxOnly = Convert.ToInt32(waxOnly);
			int errorCode = 0;

			points = new double[4, 0];

			// Checks that n is between 1 and CurveLimits.MaximumPoints before the 4-by-n buffer is
			// allocated; a rejected n leaves a 4-by-0 array.
			if (!CurveLimits.ValidatePointCount(n, messages, 1, "Number of points", CurveLimits.MaximumPoints))
				return false;

			points = new double[4, n];

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_get_solid_precipitation_curve_c(ref pmin, ref pmax, ref Tmin, ref Tmax, ref n, ref iWaxOnly, points, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Both temperature bounds start at NaN and hydrateTypeId at 0, so a caller can tell which
		/// values the native call filled. Alerts are processed only after a zero error code.
		/// </summary>
		public static bool FindHydrateFormationTemperature(double pressure, out double temperatureBelow, out double temperatureAbove, out int hydrateTypeId, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];
			temperatureBelow = double.NaN;
			temperatureAbove = double.NaN;
			hydrateTypeId = 0;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_find_hydrate_formation_temperature_c(ref pressure, ref temperatureBelow, ref temperatureAbove, ref hydrateTypeId, alerts, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			ProcessAlerts(alerts, messages);

			return true;
		}

		/// <summary>
		/// Mirrors FindHydrateFormationTemperature, with temperature fixed and the two pressure
		/// bounds, which start at NaN, returned.
		/// </summary>
		public static bool FindHydrateFormationPressure(double temperature, out double pressureBelow, out double pressureAbove, out int hydrateTypeId, Queue<Message.Message> messages)
		{
			int errorCode = 0;
			int[] alerts = new int[Constant.TF_N_ALERTS];
			pressureBelow = double.NaN;
			pressureAbove = double.NaN;
			hydrateTypeId = 0;

			try
			{
				using (DllOperation.Enter())
				{
					Subroutine.tf_find_hydrate_formation_pressure_c(ref temperature, ref pressureBelow, ref pressureAbove, ref hydrateTypeId, alerts, ref errorCode);
				}
			}
			catch
			{
				messages.Enqueue(new DllError());
				return false;
			}

			if (errorCode != 0)
			{
				messages.Enqueue(new DllError(errorCode));
				return false;
			}

			ProcessAlerts(alerts, messages);

			return true;
		}
	}
}
