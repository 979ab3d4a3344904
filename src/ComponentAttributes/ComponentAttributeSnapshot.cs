/*
 * Takes a fixed read of one mixture component's attributes from the native library, exposes those
 * values to other code, and writes single properties or flags back. The private constructor makes
 * one native get-call per scalar property, parameter and flag, then three vector calls. Every call
 * is followed by CheckStatus, so the first nonzero status ends construction with a
 * NativeAttributeException. Capture builds one snapshot per mixture item inside a DllOperation
 * scope. SetProperty and SetFlag each open their own scope and check the status after that scope
 * is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mixture = ThermoFAST.Mixture;
using Subroutine = ThermoFAST.Dll.Subroutine;

namespace ThermoFAST.ComponentAttributes
{
    public sealed class ComponentAttributeSnapshot
    {
        /// <summary>
        /// Index 0 is never filled because every loop starts at 1, so a native attribute number is
        /// used directly as an array index; this array holds attributes 1 to 32.
        /// </summary>
        private readonly double[] properties = new double[33];
        private readonly int[] parameters = new int[6];
        private readonly bool[] flags = new bool[5];
        /// <summary>
        /// Slot 0 stays null, and slots 1 to 3 are filled by ReadVector; calling GetVector(0) would
        /// fail on the null entry.
        /// </summary>
        private readonly double[][] vectors = new double[4][];

        private ComponentAttributeSnapshot(int componentIndex)
        {
            // A single status variable is shared by all calls, and it is checked after each one,
            // so no failure is carried over into a later call.
            int status = 0;
            for (int attribute = 1; attribute < properties.Length; attribute++)
            {
                Subroutine.tf_get_component_property_c(ref attribute, ref componentIndex, ref properties[attribute], ref status);
                CheckStatus(status);
            }
            for (int attribute = 1; attribute < parameters.Length; attribute++)
            {
                Subroutine.tf_get_component_parameter_c(ref attribute, ref componentIndex, ref parameters[attribute], ref status);
                CheckStatus(status);
            }
            for (int attribute = 1; attribute < flags.Length; attribute++)
            {
                int value = 0;
                Subroutine.tf_get_component_flag_c(ref attribute, ref componentIndex, ref value, ref status);
                CheckStatus(status);
                // The native side returns an integer, and any nonzero value is read as true.
                flags[attribute] = value != 0;
            }
            // Each vector has a fixed length that is passed to the native call, so the array
            // allocated in ReadVector has exactly the size the call is told about.
            ReadVector(componentIndex, 1, 7);
            ReadVector(componentIndex, 2, 47);
            ReadVector(componentIndex, 3, 17);
        }

        private void ReadVector(int componentIndex, int attribute, int length)
        {
            int status = 0;
            double[] values = new double[length];
            Subroutine.tf_get_component_property_vector_c(ref attribute, ref length, ref componentIndex, values, ref status);
            CheckStatus(status);
            vectors[attribute] = values;
        }

        public double GetProperty(int index) => properties[index];
        public int GetParameter(int index) => parameters[index];
        public bool GetFlag(int index) => flags[index];
        /// <summary>
        /// A clone is returned so callers cannot change the stored vector; the scalar getters do
        /// not need this because they return values.
        /// </summary>
        public double[] GetVector(int index) => (double[])vectors[index].Clone();

        /// <summary>
        /// Each item becomes a dictionary key, so a mixture that holds the same item object twice
        /// would make ToDictionary throw.
        /// </summary>
        internal static Dictionary<Mixture.MixtureComponent, ComponentAttributeSnapshot> Capture(Mixture.Mixture mixture)
        {
            using (DllOperation.Enter())
                return mixture.Items.ToDictionary(row => row, row => new ComponentAttributeSnapshot(row.DllIndex));
        }

        internal static void CheckStatus(int status)
        {
            // Zero is the only status treated as success.
            if (status != 0) throw new NativeAttributeException(status);
        }

        internal static void SetProperty(int attribute, int componentIndex, double value)
        {
            int status = 0;
            using (DllOperation.Enter())
                Subroutine.tf_set_component_property_c(ref attribute, ref componentIndex, ref value, ref status);
            CheckStatus(status);
        }

        internal static void SetFlag(int attribute, int componentIndex, bool value)
        {
            int status = 0;
            int nativeValue = value ? 1 : 0;
            using (DllOperation.Enter())
                Subroutine.tf_set_component_flag_c(ref attribute, ref componentIndex, ref nativeValue, ref status);
            CheckStatus(status);
        }
    }

    internal sealed class NativeAttributeException : Exception
    {
        internal int Status { get; }
        internal NativeAttributeException(int status) : base("Native component attribute operation failed: " + status) => Status = status;
    }
}
