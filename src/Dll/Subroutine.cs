using System;
using System.Runtime.InteropServices;


namespace ThermoFAST.Dll {
    /// <summary>
    /// Static holder of the P/Invoke declarations for the native engine; it holds no state, so
    /// every call reads or changes state kept inside the native library.
    /// </summary>
    public static class Subroutine
    {

        // Name of the Dll file containing the subroutines
        private const string DllName = "ThermoFAST64.dll";


        /// <summary>
        /// Returns number of DLL attributes.
        /// </summary>
        /// <param name="attr_type">Integer: whether the attribute returns a 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="n">Integer: number of DLL attributes of specified type.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_dll_attribute_count_c(
            ref int attr_type, ref int n
        );


        /// <summary>
        /// Returns information about a DLL attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Input integer: the i(dx)th DLL attribute of the specified type.</param>
        /// <param name="i1_name">Output string with maximum of 'str_array_size' characters: the name of the DLL attribute.</param>
        /// <param name="i1_unit">Output string with maximum of 'str_array_size' characters: unit of requested DLL attribute.  May be an empty string.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_dll_attribute_info_c(
            ref int attr_type, ref int idx, [Out] byte[] i1_name, [Out] byte[] i1_unit, 
            ref int stat
        );


        /// <summary>
        /// Returns index of DLL attribute with specified name.
        /// </summary>
        /// <param name="i1_name">Input string with maximum of 'str_array_size' characters: the name of the DLL.</param>
        /// <param name="attr_type">Output integer: whether the attribute returns a 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Output integer: index of the attribute.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_lookup_dll_attribute_c(
            [In] byte[] i1_name, ref int attr_type, ref int idx, 
            ref int stat
        );


        /// <summary>
        /// Returns number of component attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="n">Output integer: number of component attributes of specified type.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_component_attribute_count_c(
            ref int attr_type, ref int n
        );


        /// <summary>
        /// Returns information about component attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Input integer: the i(dx)th component attribute of the specified type.</param>
        /// <param name="i1_name">Output string with maximum of 'str_array_size' characters: the name of the component attribute.</param>
        /// <param name="i1_unit">Output string with maximum of 'str_array_size' characters: unit of requested component attribute.  May be an empty string.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_component_attribute_info_c(
            ref int attr_type, ref int idx, 
            [Out] byte[] i1_name, [Out] byte[] i1_unit, 
            ref int stat
        );


        /// <summary>
        /// Returns index of component attribute with specified name.
        /// </summary>
        /// <param name="i1_name">Input string with maximum of 'str_array_size' characters: the name of the component attribute.</param>
        /// <param name="attr_type">Output integer: whether the attribute returns a 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Output integer: index of the attribute.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_lookup_component_attribute_c(
            [In] byte[] i1_name, ref int attr_type, ref int idx, 
            ref int stat
        );


        /// <summary>
        /// Returns number of binary attributes.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="n">Output integer: number of binary attributes of specified type.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_binary_attribute_count_c(
            ref int attr_type, ref int n
        );


        /// <summary>
        /// Returns information about binary attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Input integer: the i(dx)th binary attribute of the specified type.</param>
        /// <param name="i1_name">Output string with maximum of 'str_array_size' characters: the name of the binary attribute.</param>
        /// <param name="i1_unit">Output string with maximum of 'str_array_size' characters: unit of requested binary attribute.  May be an empty string.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_binary_attribute_info_c(
            ref int attr_type, ref int idx, 
            [Out] byte[] i1_name, [Out] byte[] i1_unit, 
            ref int stat
        );


        /// <summary>
        /// Returns index of binary attribute with specified name.
        /// </summary>
        /// <param name="i1_name">Input string with maximum of 'str_array_size' characters: the name of the binary attribute.</param>
        /// <param name="attr_type">Output integer: whether the attribute returns a 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Output integer: index of the attribute.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_lookup_binary_attribute_c(
            [In] byte[] i1_name, ref int attr_type, ref int idx, 
            ref int stat
        );


        /// <summary>
        /// Returns number of feed attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="n">Output integer: number of feed attributes of specified type.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_attribute_count_c(
            ref int attr_type, ref int n
        );


        /// <summary>
        /// Returns information about feed attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Input integer: the i(dx)th feed attribute of the specified type.</param>
        /// <param name="i1_name">Output string with maximum of 'str_array_size' characters: the name of the feed attribute.</param>
        /// <param name="i1_unit">Output string with maximum of 'str_array_size' characters: unit of requested feed attribute.  May be an empty string.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_attribute_info_c(
            ref int attr_type, ref int idx, 
            [Out] byte[] i1_name, [Out] byte[] i1_unit, 
            ref int stat
        );


        /// <summary>
        /// Returns index of feed attribute with specified name.
        /// </summary>
        /// <param name="i1_name">Input string with maximum of 'str_array_size' characters: the name of the feed attribute.</param>
        /// <param name="attr_type">Output integer: whether the attribute returns a 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Output integer: index of the attribute.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_lookup_feed_attribute_c(
            [In] byte[] i1_name, ref int attr_type, ref int idx, 
            ref int stat
        );


        /// <summary>
        /// Returns number of phase attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="n">Output integer: number of phase attributes of specified type.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_attribute_count_c(
            ref int attr_type, ref int n
        );


        /// <summary>
        /// Returns information about user phase attribute.
        /// </summary>
        /// <param name="attr_type">Input integer. Use identifier 'type' which can be used as: 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Input integer: the i(dx)th phase attribute of the specified type.</param>
        /// <param name="i1_name">Output string with maximum of 'str_array_size' characters: the name of the phase attribute.</param>
        /// <param name="i1_unit">Output string with maximum of 'str_array_size' characters: unit of requested phase attribute.  May be an empty string.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_attribute_info_c(
            ref int attr_type, ref int idx, 
            [Out] byte[] i1_name, [Out] byte[] i1_unit, 
            ref int stat
        );


        /// <summary>
        /// Returns index of phase attribute with specified name.
        /// </summary>
        /// <param name="i1_name">Input string with maximum of 'str_array_size' characters: the name of the phase attribute.</param>
        /// <param name="attr_type">Output integer: whether the attribute returns a 'property' (type = 9), 'parameter' (type = 12), or 'flag' (type = 7).</param>
        /// <param name="idx">Output integer: index of the attribute.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_lookup_phase_attribute_c(
            [In] byte[] i1_name, ref int attr_type, ref int idx, 
            ref int stat
        );


        /// <summary>
        /// Returns a thermodynamic calculation routine's property (for properties that are pressure- or temperature-dependent).
        /// </summary>
        /// <param name="idx">Input integer: index of the desired property.</param>
        /// <param name="value">Output float: value of the desired property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_dll_property_c(
            ref int idx, ref double value, ref int stat
        );


        /// <summary>
        /// Returns a thermodynamic calculation routine parameter's values (for parameters that are integers).
        /// </summary>
        /// <param name="idx">Input integer: index of the desired property.</param>
        /// <param name="value">Output integer: value of the desired parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_dll_parameter_c(
            ref int idx, ref int value, ref int stat
        );


        /// <summary>
        /// Sets a thermodynamic calculation routine parameter's values (for parameters that are integers).
        /// </summary>
        /// <param name="idx">Input integer: index of the desired property.</param>
        /// <param name="value">Input integer: value of the desired parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_dll_parameter_c(
            ref int idx, ref int value, ref int stat
        );


        /// <summary>
        /// Returns a thermodynamic calculation routine string's values (for parameters that are ASCII strings).
        /// </summary>
        /// <param name="idx">Input integer: index of the desired property.</param>
        /// <param name="i1_value">Output string: value of the desired parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_dll_string_c(
            ref int idx, [Out] byte[] i1_value, ref int stat
        );


        /// <summary>
        /// Returns a property (at specified conditions) of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="value">Output float: value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_component_property_c(
            ref int idx, ref int comp_idx, ref double value, ref int stat
        );


        /// <summary>
        /// Sets a property (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="value">Input double: value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_component_property_c(
            ref int idx, ref int comp_idx, ref double value, ref int stat
        );


        /// <summary>
        /// Returns the value of a component-specific parameter of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the parameter.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="value">Output integer: value of the desired parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_component_parameter_c(
            ref int idx, ref int comp_idx, ref int value, ref int stat
        );


        /// <summary>
        /// Sets the value of a component-specific parameter of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the parameter.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="value">Input integer: value of the desired parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_component_parameter_c(
            ref int idx, ref int comp_idx, ref int value, ref int stat
        );


        /// <summary>
        /// Returns the value of a component-specific option of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="i_value">Output integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_component_flag_c(
            ref int idx, ref int comp_idx, ref int i_value, ref int stat
        );


        /// <summary>
        /// Sets the value of a component-specific option of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="i_value">Input integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_component_flag_c(
            ref int idx, ref int comp_idx, ref int i_value, ref int stat
        );


        /// <summary>
        /// Returns the value of a string data input of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the string.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="i1_value">Output string: value of the desired string parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_component_string_c(
            ref int idx, ref int comp_idx, [Out] byte[] i1_value, ref int stat
        );


        /// <summary>
        /// Sets the value of a string data input of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the string.</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="i1_value">Input string of maximum length 'str_array_size': value of the desired string parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_component_string_c(
            ref int idx, ref int comp_idx, [In] byte[] i1_value, ref int stat
        );


        /// <summary>
        /// Returns a vector of thermodynamic properties of all components (at specified conditions) in a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector (number of components).</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="value">Output array of double doubles of length 'n': value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_component_property_vector_c(
            ref int idx, ref int n, ref int comp_idx, [Out] double[] value, ref int stat
        );


        /// <summary>
        /// Sets a property of all components (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector (number of components).</param>
        /// <param name="comp_idx">Input integer: index of the component.</param>
        /// <param name="value">Input array of double doubles of length 'n': value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_component_property_vector_c(
            ref int idx, ref int n, ref int comp_idx, [In] double[] value, ref int stat
        );


        /// <summary>
        /// Returns a property (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="comp1_idx">Input integer: index of first component.</param>
        /// <param name="comp2_idx">Input integer: index of second component.</param>
        /// <param name="value">Output float: value of the desired binary property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_binary_property_c(
            ref int idx, ref int comp1_idx, ref int comp2_idx, ref double value, ref int stat
        );


        /// <summary>
        /// Sets a property (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="comp1_idx">Input integer: index of first component.</param>
        /// <param name="comp2_idx">Input integer: index of second component.</param>
        /// <param name="value">Input double: value of the desired binary property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_binary_property_c(
            ref int idx, ref int comp1_idx, ref int comp2_idx, ref double value, ref int stat
        );


        /// <summary>
        /// Returns the value of a binary-exchange parameter of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the parameter.</param>
        /// <param name="comp1_idx">Input integer: index of first component.</param>
        /// <param name="comp2_idx">Input integer: index of second component.</param>
        /// <param name="value">Output integer: value of the desired binary-exchange parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_binary_parameter_c(
            ref int idx, ref int comp1_idx, ref int comp2_idx, ref int value, ref int stat
        );


        /// <summary>
        /// Returns vector of properties all binary pairs (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector (number of binary pairs).</param>
        /// <param name="comp1_idx">Input index of first component.</param>
        /// <param name="comp2_idx">Input index of second component.</param>
        /// <param name="value">Output array of double doubles of length 'n': value of the desired binary property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_binary_property_vector_c(
            ref int idx, ref int n, ref int comp1_idx, ref int comp2_idx, 
            [Out] double[] value, ref int stat
        );


        /// <summary>
        /// Sets vector of properties of all binary pairs (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector (number of components).</param>
        /// <param name="comp1_idx">Input index of first component.</param>
        /// <param name="comp2_idx">Input index of second component.</param>
        /// <param name="value">Input array of double doubles of length 'n': value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_binary_property_vector_c(
            ref int idx, ref int n, ref int comp1_idx, ref int comp2_idx, 
            [In] double[] value, ref int stat
        );


        /// <summary>
        /// Returns a property (at specified conditions) of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="basis">Input integer: basis of the property (on solids-free or entire-system basis).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Output float: value of the desired feed property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_property_c(
            ref int idx, ref int basis, ref double value, ref int stat
        );


        /// <summary>
        /// Sets a property (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="basis">Input integer: basis of the property (on solids-free or entire-system basis).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Input double: value of the desired feed property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_property_c(
            ref int idx, ref int basis, ref double value, ref int stat
        );


        /// <summary>
        /// Returns the value of a feed parameter of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the parameter.</param>
        /// <param name="value">Output integer: value of the desired feed parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_parameter_c(
            ref int idx, ref int value, ref int stat
        );


        /// <summary>
        /// Sets the value of a feed parameter of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the parameter.</param>
        /// <param name="value">Input integer: value of the desired feed parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_parameter_c(
            ref int idx, ref int value, ref int stat
        );


        /// <summary>
        /// Returns the value of a feed option of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="i_value">Output integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_flag_c(
            ref int idx, ref int i_value, ref int stat
        );


        /// <summary>
        /// Sets the value of a feed option of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="i_value">Input integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_flag_c(
            ref int idx, ref int i_value, ref int stat
        );


        /// <summary>
        /// Returns the value of a string data input of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the string.</param>
        /// <param name="i1_value">Output string: value of the desired feed string parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_string_c(
            ref int idx, [Out] byte[] i1_value, ref int stat
        );


        /// <summary>
        /// Returns a vector of feed properties flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector (number of components).</param>
        /// <param name="basis">Input integer: basis of the property (on solids-free or entire-system basis).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Output array of double doubles of length 'n': value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_property_vector_c(
            ref int idx, ref int n, ref int basis, [Out] double[] value, ref int stat
        );


        /// <summary>
        /// Sets a property of all components (at specified conditions) of a thermodynamic stream flowing into a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector (number of binary pairs).</param>
        /// <param name="basis">Input integer: basis of the property (on solids-free or entire-system basis).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Input array of double doubles of length 'n': value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_property_vector_c(
            ref int idx, ref int n, ref int basis, [In] double[] value, ref int stat
        );


        /// <summary>
        /// Returns a vector of feed flags flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="n">Input integer: length of the output vector (number of components).</param>
        /// <param name="i_value">Output array of double integers of length 'n': 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_flag_vector_c(
            ref int idx, ref int n, [Out] int[] i_value, ref int stat
        );


        /// <summary>
        /// Returns a matrix of feed properties flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n_rows">Input integer: length of the output vector (number of components).</param>
        /// <param name="n_cols">Input integer: length of the output vector (number of binary pairs).</param>
        /// <param name="basis">Input integer: basis of the property (on solids-free or entire-system basis).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Output matrix of doubles with dimensions (n_rows, n_cols): value of the desired user-defined property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_property_matrix_c(
            ref int idx, ref int n_rows, ref int n_cols, ref int basis, 
            [Out] double[,] value, ref int stat
        );


        /// <summary>
        /// Sets a matrix of feed properties flowing into or out of a thermodynamic calculation routine.
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n_rows">Input integer: length of the output vector (number of components).</param>
        /// <param name="n_cols">Input integer: length of the output vector (number of binary pairs).</param>
        /// <param name="basis">Input integer: basis of the property (on solids-free or entire-system basis).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Input matrix of doubles with dimensions (n_rows, n_cols): value of the desired user-defined property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_property_matrix_c(
            ref int idx, ref int n_rows, ref int n_cols, ref int basis, 
            [In] double[,] value, ref int stat
        );


        /// <summary>
        /// Returns a property (at specified conditions) of a thermodynamic stream flowing into or out of a thermodynamic calculation routine (where stream is phase instead of multiphase system).
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="phase_idx">Input integer: index of the phase.</param>
        /// <param name="basis">Input integer: basis of the property (mass or molar).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Output float: value of the desired phase property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_property_c(
            ref int idx, ref int phase_idx, ref int basis, ref double value, ref int stat
        );


        /// <summary>
        /// Returns the value of a flash routine parameter of a thermodynamic stream flowing into or out of a thermodynamic calculation routine (where stream is phase instead of multiphase system).
        /// </summary>
        /// <param name="idx">Input integer: index of the parameter.</param>
        /// <param name="phase_idx">Input integer: index of the phase.</param>
        /// <param name="value">Output integer: value of the desired flash parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_parameter_c(
            ref int idx, ref int phase_idx, ref int value, ref int stat
        );


        /// <summary>
        /// Returns the value of a phase option of a thermodynamic stream flowing into or out of a thermodynamic calculation routine (where stream is phase instead of multiphase system).
        /// </summary>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="phase_idx">Input integer: index of the phase.</param>
        /// <param name="i_value">Output integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_flag_c(
            ref int idx, ref int phase_idx, ref int i_value, ref int stat
        );


        /// <summary>
        /// Returns the value of a string data input of a thermodynamic stream flowing into or out of a thermodynamic calculation routine (where stream is phase instead of multiphase system).
        /// </summary>
        /// <param name="idx">Input integer: index of the string.</param>
        /// <param name="phase_idx">Input integer: index of the phase.</param>
        /// <param name="i1_value">Output string: value of the desired phase string parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_string_c(
            ref int idx, ref int phase_idx, [Out] byte[] i1_value, ref int stat
        );


        /// <summary>
        /// Returns a vector of phase properties flowing into or out of a thermodynamic calculation routine (where stream is phase instead of multiphase system).
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector (number of components).</param>
        /// <param name="phase_idx">Input integer: index of the phase.</param>
        /// <param name="basis">Input integer: basis of the property (mass or molar).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Output array of double doubles of length 'n': value of the desired component property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_property_vector_c(
            ref int idx, ref int n, ref int phase_idx, ref int basis, 
            [Out] double[] value, ref int stat
        );


        /// <summary>
        /// Returns a matrix of phase properties flowing into or out of a thermodynamic calculation routine (where stream is phase instead of multiphase system).
        /// </summary>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n_rows">Input integer: length of the output vector (number of first index).</param>
        /// <param name="n_cols">Input integer: length of the output vector (number of second index).</param>
        /// <param name="phase_idx">Input integer: index of the phase.</param>
        /// <param name="basis">Input integer: basis of the property (mass or molar).  See 'tf_user_data_units.txt' for more information.</param>
        /// <param name="value">Output matrix of doubles with dimensions (n_rows, n_cols): value of the desired user-defined property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_property_matrix_c(
            ref int idx, ref int n_rows, ref int n_cols, ref int phase_idx, ref int basis, 
            [Out] double[,] value, ref int stat
        );


        /// <summary>
        /// Returns the value of a 'possible phase' option of a thermodynamic stream flowing into or out of a thermodynamic calculation routine.  Possible phases are listed in 'tf_possible_phase_doc.txt'.
        /// </summary>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="phase_idx">Input integer: index of the possible phase.</param>
        /// <param name="i_value">Output integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_possible_phase_flag_c(
            ref int idx, ref int phase_idx, ref int i_value, ref int stat
        );


        /// <summary>
        /// Returns the value of a string data input of a thermodynamic calculation routine (where stream is possible phase instead of multiphase system).
        /// </summary>
        /// <param name="idx">Input integer: index of the string.</param>
        /// <param name="phase_idx">Input integer: index of the possible phase.</param>
        /// <param name="i1_value">Output string: value of the desired possible phase string parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_possible_phase_string_c(
            ref int idx, ref int phase_idx, [Out] byte[] i1_value, ref int stat
        );


        /// <summary>
        /// Lists a textual description of a status code.
        /// </summary>
        /// <param name="code">Input integer: status code.</param>
        /// <param name="i1_label">Output string with maximum of 'str_array_size' characters: one-word label for the alert (e.g. 'FlashSuccess').</param>
        /// <param name="i1_message">Output string with maximum of 'str_array_size' characters: fluid-related message.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_status_code_info_c(
            ref int code, [Out] byte[] i1_label, [Out] byte[] i1_message
        );


        /// <summary>
        /// Lists a textual message for a status code.
        /// </summary>
        /// <param name="code">Input integer: status code.</param>
        /// <param name="i1_message">Output string with maximum of 'str_array_size' characters: fluid-related message.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_status_message_c(
            ref int code, [Out] byte[] i1_message
        );


        /// <summary>
        /// Returns the coefficients in the Antoine equation to fit to equilibrium properties.
        /// </summary>
        /// <param name="comp_id">Input integer: index of the component for which you want to calculate the Antoine fit parameters.</param>
        /// <param name="fluid_model">Input integer: thermodynamic model used to calculate the VLE properties used to fit the Antoine equation.</param>
        /// <param name="at">Output double: ln(P) = A + B/(T+C).</param>
        /// <param name="bt">Output double: ln(P) = A + B/(T+C).</param>
        /// <param name="ct">Output double: ln(P) = A + B/(T+C).</param>
        /// <param name="avgdev">Output double: average deviation in fitted ln(P).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_antoine_fit_c(
            ref int comp_id, ref int fluid_model, 
            ref double at, ref double bt, ref double ct, ref double avgdev, ref int stat
        );


        /// <summary>
        /// Saves results from 'tf_antoine_fit' to 'json' file.
        /// </summary>
        /// <param name="i1_out_file">Input string with maximum of 'str_array_size' characters: Path and name of output file.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_generate_antoine_params_c(
            [In] byte[] i1_out_file, ref int stat
        );


        /// <summary>
        /// Retrieves number of builtin components we have.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="n">Output integer: Number of builtin components types we have for this general component type.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_count_c(
            ref int comp_type, ref int n, ref int stat
        );


        /// <summary>
        /// Retrieves the id of the i'th built-in component.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="i1_syn">Input string with maximum of 'str_array_size' characters: the synonym of the component whose ID we are trying to lookup.</param>
        /// <param name="id">Output integer: The id number of the specified component from the built-in DLL data.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_id_c(
            ref int comp_type, [In] byte[] i1_syn, ref int id, ref int stat
        );


        /// <summary>
        /// Returns the name of a built-in component by its id.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="id">Input integer: The id number of the component whose name we are trying to look up.</param>
        /// <param name="i1_name">Output string with maximum of 'str_array_size' characters: The name of the component specified.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_name_c(
            ref int comp_type, ref int id, [Out] byte[] i1_name, ref int stat
        );


        /// <summary>
        /// Returns a property value for a built-in component without having to add it to a feed.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="comp_id">Input integer: id of the desired component.</param>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="value">Output double: value of the desired property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_property_c(
            ref int comp_type, ref int comp_id, ref int idx, ref double value, ref int stat
        );


        /// <summary>
        /// Returns a parameter value for a built-in component without having to add it to a feed.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="comp_id">Input integer: id of the desired component.</param>
        /// <param name="idx">Input integer: index of the parameter.</param>
        /// <param name="value">Output integer: value of the desired parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_parameter_c(
            ref int comp_type, ref int comp_id, ref int idx, ref int value, ref int stat
        );


        /// <summary>
        /// Returns a flag value for a built-in component without having to add it to a feed.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="comp_id">Input integer: id of the desired component.</param>
        /// <param name="idx">Input integer: index of the flag.</param>
        /// <param name="i_value">Output integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_flag_c(
            ref int comp_type, ref int comp_id, ref int idx, ref int i_value, ref int stat
        );


        /// <summary>
        /// Returns a data input string for a built-in component without having to add it to a feed.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="comp_id">Input integer: id of the desired component.</param>
        /// <param name="idx">Input integer: index of the string.</param>
        /// <param name="i1_value">Output string: value of the desired string parameter.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_string_c(
            ref int comp_type, ref int comp_id, ref int idx, [Out] byte[] i1_value, 
            ref int stat
        );


        /// <summary>
        /// Returns a thermodynamic property vector for a built-in component without having to add it to a feed.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="comp_id">Input integer: id of the desired component.</param>
        /// <param name="idx">Input integer: index of the property.</param>
        /// <param name="n">Input integer: length of the output vector.</param>
        /// <param name="value">Output array of float of size 'n': value of the desired property.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_comp_property_vector_c(
            ref int comp_type, ref int comp_id, ref int idx, ref int n, [Out] double[] value, 
            ref int stat
        );


        /// <summary>
        /// Lists number of built-in sets of components we have.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="n">Output integer: Number of builtin components types we have for this general component type.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_compset_count_c(
            ref int comp_type, ref int n, ref int stat
        );


        /// <summary>
        /// Lists the name of a built-in set of components by index.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="id">Input integer: The id number of the set of components to return.</param>
        /// <param name="i1_name">Output string with maximum of 'str_array_size' characters: the name of the i'th set of components.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_compset_name_c(
            ref int comp_type, ref int id, [Out] byte[] i1_name, ref int stat
        );


        /// <summary>
        /// Returns the number of components in a set of components.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="id">Input integer: Id number of the set of components to return.</param>
        /// <param name="n">Output integer: Number of components in the set.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_compset_size_c(
            ref int comp_type, ref int id, ref int n, ref int stat
        );


        /// <summary>
        /// Returns the id numbers of the components in a component set.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="id">Input integer: Id number of the set of components to return.</param>
        /// <param name="n">Input integer: Number of components in the set to look up.</param>
        /// <param name="comp_ids">Output integer array of length 'n': ID numbers of the specified set of components.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_compset_member_ids_c(
            ref int comp_type, ref int id, ref int n, [Out] int[] comp_ids, ref int stat
        );


        /// <summary>
        /// Returns the names of the components in a component set.
        /// </summary>
        /// <param name="comp_type">Input integer: the general type of component: 'FluidComp' (type = 0), 'IonComp' (type = 2), etc.</param>
        /// <param name="id">Input integer: Id number of the set of components to return.</param>
        /// <param name="n">Input integer: Number of components in the set.</param>
        /// <param name="i1_comp_names">Output array of output string arrays with maximum of 'str_array_size' characters for each string. Array dimensions are (n, 'str_array_size'): Names of the target set's components.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_builtin_compset_member_names_c(
            ref int comp_type, ref int id, ref int n, [Out] byte[,] i1_comp_names, 
            ref int stat
        );


        /// <summary>
        /// Calculates thermodynamic properties of a binary two-ion, two-parent aqueous electrolyte.
        /// </summary>
        /// <param name="cation_id">Input integer: index of cation in ThermoFAST.</param>
        /// <param name="anion_id">Input integer: index of anion in ThermoFAST.</param>
        /// <param name="imin">Input double: minimum ionic strength.</param>
        /// <param name="imax">Input double: maximum ionic strength.</param>
        /// <param name="n">Input integer: number of points along curve.</param>
        /// <param name="ivals">Output array of doubles with length 'n': ionic strengths of each point.</param>
        /// <param name="m1_vals">Output array of doubles with length 'n': molar concentration of ion 1 of each point.</param>
        /// <param name="m2_vals">Output array of doubles with length 'n': molar concentration of ion 2 of each point.</param>
        /// <param name="ln_siac1_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 1 of each point.</param>
        /// <param name="ln_siac2_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 2 of each point.</param>
        /// <param name="ln_gamma_vals">Output array of doubles with length 'n': ln(mole fraction activity coefficient) of each point.</param>
        /// <param name="phi_vals">Output array of doubles with length 'n': osmotic coefficient of each point.</param>
        /// <param name="aw_vals">Output array of doubles with length 'n': water activity of each point.</param>
        /// <param name="gex_vals">Output array of doubles with length 'n': excess Gibbs free energy (NOT IMPLEMENTED).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_ion_pair_curve_c(
            ref int cation_id, ref int anion_id, ref double imin, ref double imax, 
            ref int n, [Out] double[] ivals, [Out] double[] m1_vals, [Out] double[] m2_vals, 
            [Out] double[] ln_siac1_vals, [Out] double[] ln_siac2_vals, 
            [Out] double[] ln_gamma_vals, [Out] double[] phi_vals, [Out] double[] aw_vals, [Out] double[] gex_vals, 
            ref int stat
        );


        /// <summary>
        /// Calculates Pitzer ion-interaction parameter thermodynamic properties of ternary aqueous electrolytes.
        /// </summary>
        /// <param name="ion_1_id">Input integer: cation in ThermoFAST.</param>
        /// <param name="ion_2_id">Input integer: anion 1 in ThermoFAST.</param>
        /// <param name="ion_3_id">Input integer: anion 2 in ThermoFAST.</param>
        /// <param name="i_1_frac">Input double: ionic strength fraction of 'ion_1', 0 <= 'i1_frac' <= 1.0.</param>
        /// <param name="imin">Input double: minimum ionic strength.</param>
        /// <param name="imax">Input double: maximum ionic strength.</param>
        /// <param name="n">Input integer: number of points along curve.</param>
        /// <param name="ivals">Output array of doubles with length 'n': ionic strengths of each point.</param>
        /// <param name="m1_vals">Output array of doubles with length 'n': molar concentration of 'ion_1' of each point.</param>
        /// <param name="m2_vals">Output array of doubles with length 'n': molar concentration of 'ion_2' of each point.</param>
        /// <param name="m3_vals">Output array of doubles with length 'n': molar concentration of 'ion_3' of each point.</param>
        /// <param name="ln_siac1_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 1 of each point.</param>
        /// <param name="ln_siac2_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 2 of each point.</param>
        /// <param name="ln_siac3_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 3 of each point.</param>
        /// <param name="ln_gamma1_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 1 of each point.</param>
        /// <param name="ln_gamma2_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 2 of each point.</param>
        /// <param name="phi_vals">Output array of doubles with length 'n': osmotic coefficient of each point.</param>
        /// <param name="aw_vals">Output array of doubles with length 'n': water activity of each point.</param>
        /// <param name="gex_vals">Output array of doubles with length 'n': excess Gibbs free energy (NOT IMPLEMENTED).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_ion_trio_curve_c(
            ref int ion_1_id, ref int ion_2_id, ref int ion_3_id, ref double i_1_frac,
            ref double imin, ref double imax, ref int n, 
            [Out] double[] ivals, [Out] double[] m1_vals, [Out] double[] m2_vals, [Out] double[] m3_vals, 
            [Out] double[] ln_siac1_vals, [Out] double[] ln_siac2_vals, [Out] double[] ln_siac3_vals, 
            [Out] double[] ln_gamma1_vals, [Out] double[] ln_gamma2_vals, 
            [Out] double[] phi_vals, [Out] double[] aw_vals, [Out] double[] gex_vals, 
            ref int stat
        );


        /// <summary>
        /// Calculates Pitzer ion-interaction parameter thermodynamic properties of a single electrolyte in aqueous solution.
        /// </summary>
        /// <param name="electrolyte_id">Input integer: index of the electrolyte in ThermoFAST.</param>
        /// <param name="imin">Input double: minimum ionic strength.</param>
        /// <param name="imax">Input double: maximum ionic strength.</param>
        /// <param name="n">Input integer: number of points along the curve.</param>
        /// <param name="ivals">Output array of doubles with length 'n': ionic strengths of each point.</param>
        /// <param name="m1_vals">Output array of doubles with length 'n': molar concentration M1 of cation/anion 1.</param>
        /// <param name="m2_vals">Output array of doubles with length 'n': molar concentration M1 of cation/anion 2.</param>
        /// <param name="ln_siac1_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of cation/anion 1.</param>
        /// <param name="ln_siac2_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of cation/anion 2.</param>
        /// <param name="ln_gamma_vals">Output array of doubles with length 'n': ln(mole fraction activity coefficient) of electrolyte.</param>
        /// <param name="phi_vals">Output array of doubles with length 'n': osmotic coefficient.</param>
        /// <param name="aw_vals">Output array of doubles with length 'n': water activity.</param>
        /// <param name="gex_vals">Output array of doubles with length 'n': excess Gibbs free energy (NOT IMPLEMENTED).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_ion_pair_electrolyte_curve_c(
            ref int electrolyte_id, 
            ref double imin, ref double imax, ref int n, 
            [Out] double[] ivals, [Out] double[] m1_vals, [Out] double[] m2_vals, [Out] double[] ln_siac1_vals, [Out] double[] ln_siac2_vals, 
            [Out] double[] ln_gamma_vals, [Out] double[] phi_vals, [Out] double[] aw_vals, [Out] double[] gex_vals, 
            ref int stat
        );


        /// <summary>
        /// Calculates Pitzer ion-interaction parameter thermodynamic properties of a triple-ion, two-electrolyte mixture aqueous electrolytes.
        /// </summary>
        /// <param name="electrolyte_1_id">Input integer: index of the first electrolyte in ThermoFAST.</param>
        /// <param name="electrolyte_2_id">Input integer: index of second electrolyte in ThermoFAST.</param>
        /// <param name="i_1_frac">Input double: ionic strength fraction of electrolyte 1, 0 <= 'i_1_frac' <= 1.0.</param>
        /// <param name="imin">Input double: minimum ionic strength.</param>
        /// <param name="imax">Input double: maximum ionic strength.</param>
        /// <param name="n">Input integer: number of points along curve.</param>
        /// <param name="ivals">Output array of doubles with length 'n': ionic strengths of each point.</param>
        /// <param name="m1_vals">Output array of doubles with length 'n': molar concentration M1 of ion.</param>
        /// <param name="m2_vals">Output array of doubles with length 'n': molar concentration M1 of ion.</param>
        /// <param name="m3_vals">Output array of doubles with length 'n': molar concentration M1 of ion.</param>
        /// <param name="ln_siac1_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 1.</param>
        /// <param name="ln_siac2_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 2.</param>
        /// <param name="ln_siac3_vals">Output array of doubles with length 'n': ln(self-interaction activity coefficient) of ion 3.</param>
        /// <param name="ln_gamma_1_vals">Output array of doubles with length 'n': ln(mole fraction activity coefficient) of electrolyte 1.</param>
        /// <param name="ln_gamma_2_vals">Output array of doubles with length 'n': ln(mole fraction activity coefficient) of electrolyte 2.</param>
        /// <param name="phi_vals">Output array of doubles with length 'n': osmotic coefficient of system.</param>
        /// <param name="aw_vals">Output array of doubles with length 'n': water activity of system.</param>
        /// <param name="gex_vals">Output array of doubles with length 'n': excess Gibbs free energy of system (NOT IMPLEMENTED).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_ion_trio_two_electrolytes_curve_c(
            ref int electrolyte_1_id, ref int electrolyte_2_id, ref double i_1_frac,
            ref double imin, ref double imax, ref int n,  
            [Out] double[] ivals, [Out] double[] m1_vals, [Out] double[] m2_vals, [Out] double[] m3_vals, 
            [Out] double[] ln_siac1_vals, [Out] double[] ln_siac2_vals, [Out] double[] ln_siac3_vals, 
            [Out] double[] ln_gamma_1_vals, [Out] double[] ln_gamma_2_vals, 
            [Out] double[] phi_vals, [Out] double[] aw_vals, [Out] double[] gex_vals, 
            ref int stat
        );


        /// <summary>
        /// Returns Pitzer ion-ion interaction parameters.
        /// </summary>
        /// <param name="n_ions">Input integer: number of ions in array. Should be between 1 and 4.</param>
        /// <param name="ion_ids">Input integer array: ion IDs in temporary 'three ion system'.</param>
        /// <param name="b">Output double: mixture-dependent 'B' parameter for 'calc_ion_ion_parameters'.</param>
        /// <param name="c">Output double: mixture-dependent 'C' parameter for 'calc_ion_ion_parameters'.</param>
        /// <param name="d">Output double: mixture-dependent 'D' parameter for 'calc_ion_ion_parameters'.</param>
        /// <param name="maxi">Output double: maximum ionic strength for fit.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_ion_trio_parameters_c(
            ref int n_ions, [In] int[] ion_ids, 
            ref double b, ref double c, ref double d, ref double maxi, ref int stat
        );


        /// <summary>
        /// Returns validity of the current user-defined feed.
        /// </summary>
        /// <param name="i_valid">Output integer: 1 if feed is valid, 0 if not.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_user_feed_valid_c(
            ref int i_valid, ref int stat
        );


        /// <summary>
        /// Returns validity of the most recently calculated state.
        /// </summary>
        /// <param name="i_valid">Output integer: 1 if state is valid, 0 if not.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_user_state_valid_c(
            ref int i_valid, ref int stat
        );


        /// <summary>
        /// Resets user-defined feed, clears all outputs (user data and if all necessary permissions were provided).
        /// </summary>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_reset_user_feed_c(
            ref int stat
        );


        /// <summary>
        /// Clears all outputs - user data and if all necessary permissions were provided.
        /// </summary>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_clear_user_outputs_c(
            ref int stat
        );


        /// <summary>
        /// Defines a user-defined feed consisting of only builtin compounds with default composition basis (mol/100mol for fluid mixture models, mol/m3 bulk for solids models).
        /// </summary>
        /// <param name="n_comps">Input integer: number of compounds.</param>
        /// <param name="i1_comp_str">Input string with maximum of 'str_array_size' characters: List of space-delimited compound names from the built-in compound DLLs.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_builtin_comps_legacy_c(
            ref int n_comps, [In] byte[] i1_comp_str, ref int stat
        );


        /// <summary>
        /// Defines a user-defined feed consisting of only builtin compounds with default composition basis (mol/100mol for fluid mixture models, mol/m3 bulk for solids models).
        /// </summary>
        /// <param name="n_comps">Input integer: number of compounds.</param>
        /// <param name="comp_ids">Input array of integers with length 'n_comps': list of indexes for the compounds from the built-in compound DLLs.</param>
        /// <param name="i_can_form_solid">Input array of integers with length 'n_comps': 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_builtin_comps_c(
            ref int n_comps, [In] int[] comp_ids, [In] int[] i_can_form_solid, 
            ref int stat
        );


        /// <summary>
        /// Defines a user-defined feed consisting of pseudocomponents with default composition basis (mol/100mol for fluid mixture models, mol/m3 bulk for solids models).
        /// </summary>
        /// <param name="n_pseudos">Input integer: number of pseudocomponents.</param>
        /// <param name="props">Input array of doubles of size (n_pseudos, 3): target bulk densitiesm molecular weights, and Tb's for each pseudo.</param>
        /// <param name="i1_names">Input array of input string with maximum of 'str_array_size' characters with size (n_pseudos, 'str_array_size'): names of pseudos.</param>
        /// <param name="i1_types">Input array of input string with maximum of 'str_array_size' characters with size (n_pseudos, 'str_array_size'): "solid" or "liquid".</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_pseudo_comps_c(
            ref int n_pseudos, [In] double[,] props, 
            [In] byte[,] i1_names, [In] byte[,] i1_types, ref int stat
        );


        /// <summary>
        /// Defines a user-defined feed consisting of "custom comps" with specified property values and default composition basis (mol/100mol for fluid mixture models, mol/m3 bulk for solids models).
        /// </summary>
        /// <param name="n">Input integer: number of custom components.</param>
        /// <param name="len_name_str">Input integer: max length of each pseudocomponent's name. (Length of 'i1_name_str' string array.)</param>
        /// <param name="i1_name_str">Input string with maximum of 'len_name_str' characters with length 'n': List of custom compound names (from input json file).</param>
        /// <param name="props">Input array of doubles with size (n, 8): the 8 canonical custom slot properties.</param>
        /// <param name="i_can_form_solid">Input array of integers with length 'n': 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_custom_comps_c(
            ref int n, ref int len_name_str, [In] byte[] i1_name_str, [In] double[,] props, 
            [In] int[] i_can_form_solid, ref int stat
        );


        /// <summary>
        /// Sets basis of user-defined feed's composition input.
        /// </summary>
        /// <param name="n">Input integer: number of compounds.</param>
        /// <param name="weights">Input array of double doubles with length 'n': desired molar weights (doesn't need to sum to 100 if fluid; must sum to 1 if solid).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_weights_c(
            ref int n, [In] double[] weights, ref int stat
        );


        /// <summary>
        /// Sets thermodynamic models for a thermodynamic calculation routine.
        /// </summary>
        /// <param name="fluid_model">Input integer: thermodynamic model used to calculate fluid phase properties.</param>
        /// <param name="solid_model">Input integer: thermodynamic model used to calculate solid phase properties.</param>
        /// <param name="transport_model">Input integer: thermodynamic model used to calculate transport properties.</param>
        /// <param name="hydrate_model">Input integer: thermodynamic model used to calculate hydrate phase properties.</param>
        /// <param name="hydrate_type">Input integer: structure of the solid hydrate that will form (1 for sI, 2 for sII).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_models_c(
            ref int fluid_model, ref int solid_model, ref int transport_model, 
            ref int hydrate_model, ref int hydrate_type, ref int stat
        );


        /// <summary>
        /// Sets water activy.
        /// </summary>
        /// <param name="water_activity">Input float: desired water activity, -1 to disregard.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_feed_water_activity_c(
            ref double water_activity, ref int stat
        );


        /// <summary>
        /// Gets the list of compounds in the user-specified feed.
        /// </summary>
        /// <param name="n">Input integer: number of compounds.</param>
        /// <param name="i1_comp_names">Output array of output string with maximum of 'str_array_size' characters with length ('n', 'str_array_size'): compound names.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_comps_c(
            ref int n, [Out] byte[,] i1_comp_names, ref int stat
        );


        /// <summary>
        /// Returns the index of a given compound in the currently defined user feed.
        /// </summary>
        /// <param name="i1_comp_name">Input string with maximum of 'str_array_size' characters: name of the desired compound to lookup.</param>
        /// <param name="comp_idx">Output integer: index of component.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_comp_index_c(
            [In] byte[] i1_comp_name, ref int comp_idx, ref int stat
        );


        /// <summary>
        /// Returns information about a given compound in the currently defined user feed.
        /// </summary>
        /// <param name="idx">Input integer: index of component to look-up.</param>
        /// <param name="i1_comp_name">Output string with maximum of 'str_array_size' characters: name of the desired compound.</param>
        /// <param name="i1_cas_rn">Output string with maximum of 'str_array_size' characters: CAS Registry number of the desired compound.</param>
        /// <param name="i1_formula">Output string with maximum of 'str_array_size' characters: chemical formula of the desired compound.</param>
        /// <param name="tnbp">Output double: normal boiling-point temperature (K).</param>
        /// <param name="mol_wt">Output double: molar weight (g/mol).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_comp_info_c(
            ref int idx, [Out] byte[] i1_comp_name, [Out] byte[] i1_cas_rn, [Out] byte[] i1_formula, 
            ref double tnbp, ref double mol_wt, ref int stat
        );


        /// <summary>
        /// Gets the thermodynamic models defined by the user-specified feed.
        /// </summary>
        /// <param name="fluid_model">Output integer: thermodynamic model used to calculate fluid phase properties.</param>
        /// <param name="solid_model">Output integer: thermodynamic model used to calculate solid phase properties.</param>
        /// <param name="transport_model">Output integer: thermodynamic model used to calculate transport properties.</param>
        /// <param name="hydrate_model">Output integer: thermodynamic model used to calculate hydrate phase properties.</param>
        /// <param name="hydrate_type">Output integer: structure type of the solid hydrate.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_models_c(
            ref int fluid_model, ref int solid_model, ref int transport_model, 
            ref int hydrate_model, ref int hydrate_type, ref int stat
        );


        /// <summary>
        /// Returns the set of sources for the 'ideal-gas heat capacity' property for each compound defined by custom / pseudocomponent / modified properties.
        /// </summary>
        /// <param name="n">Output integer: number of compounds.</param>
        /// <param name="src_ids">Output integer array with length (n,8): source IDs for the pure-compound source types for 'ideal_cp'.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_ideal_cp_src_ids_c(
            ref int n, [Out] int[,] src_ids, ref int stat
        );


        /// <summary>
        /// Returns the set of sources associated with each 'definable reference' property 
        /// </summary>
        /// <param name="n">Input integer: number of compounds.</param>
        /// <param name="mix_src_ids">Output integer array with length (7, 4): source ids for mixture sources.</param>
        /// <param name="comp_src_ids">Output integer array with length (n, 8, 8): source ids for each of the 8 sources for each of the n compounds.</param>
        /// <param name="bin_src_ids">Output integer array with length (n, n): source ids or each source pair combination.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_feed_src_ids_c(
            ref int n, [Out] int[,] mix_src_ids, [Out] int[,,] comp_src_ids, [Out] int[,] bin_src_ids, 
            ref int stat
        );


        /// <summary>
        /// Lists the number of possible phases available.
        /// </summary>
        /// <param name="n">Output integer: number of possible phases.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_possible_phase_count_c(
            ref int n, ref int stat
        );


        /// <summary>
        /// Loads a feed from 'json' file.
        /// </summary>
        /// <param name="i1_file_name">Input string with maximum of 'str_array_size' characters: name of the json file.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_load_feed_c(
            [In] byte[] i1_file_name, ref int stat
        );


        /// <summary>
        /// Saves current feed to 'json' file.
        /// </summary>
        /// <param name="i1_file_name">Input string with maximum of 'str_array_size' characters: name of the json file.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_save_feed_c(
            [In] byte[] i1_file_name, ref int stat
        );


        /// <summary>
        /// Shows whether a fluid model value is valid and available.
        /// </summary>
        /// <param name="fluid_model">Input integer: fluid model value.</param>
        /// <param name="i_is_valid">Output integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_is_valid_feed_fluid_model_c(
            ref int fluid_model, ref int i_is_valid, ref int stat
        );


        /// <summary>
        /// Shows whether a transport model value is valid and available.
        /// </summary>
        /// <param name="transport_model">Input integer: transport model value.</param>
        /// <param name="i_is_valid">Output integer: 0 for false, 1 for true.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_is_valid_feed_transport_model_c(
            ref int transport_model, ref int i_is_valid, ref int stat
        );


        /// <summary>
        /// Returns a string report of the user-specified feed data.
        /// </summary>
        /// <param name="i1_text">Output string with maximum of 'str_array_size' characters: text.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_user_feed_report_c(
            [Out] byte[] i1_text, ref int stat
        );


        /// <summary>
        /// Returns a string report of the user-specified input state for the most recently calculated state's data.
        /// </summary>
        /// <param name="i1_text">Output string with maximum of 'str_array_size' characters: text.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_user_state_report_c(
            [Out] byte[] i1_text, ref int stat
        );


        /// <summary>
        /// Outputs user feed data to a json file. Must have called 'set_user_feed_c' first.
        /// </summary>
        /// <param name="i1_file_name">Input string with maximum of 'str_array_size' characters: name of the json file.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_user_feed_to_json_c(
            [In] byte[] i1_file_name, ref int stat
        );


        /// <summary>
        /// Outputs user state data to a json file. Must have called a flash function first.
        /// </summary>
        /// <param name="i1_file_name">Input string with maximum of 'str_array_size' characters: name of the json file.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_user_state_to_json_c(
            [In] byte[] i1_file_name, ref int stat
        );


        /// <summary>
        /// General wrapper for the flash routines: sets the state for the specified type of flash routine and calculates using the current user-specified input and fluid models.
        /// </summary>
        /// <param name="flash_type">Input integer: specifies whether you want to perform a pressure-temperature, pressure-vapor quality, etc. flash.</param>
        /// <param name="var1">Input double: variable value.</param>
        /// <param name="var2">Input double: variable value.</param>
        /// <param name="n_phases">Output integer: number of phases in mixture at current conditions.</param>
        /// <param name="alerts">Output array of integers with length 20: seeAlert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_c(
            ref int flash_type, ref double var1, ref double var2, 
            ref int n_phases, [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flashes a mixture at constant pressure and temperature.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="n_phases">Output integer: number of phases that we know are present.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_pt_c(
            ref double pressure, ref double temperature, ref int n_phases, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flashes a mixture at constant pressure and enthalpy.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="enthalpy">Input double: enthalpy (J/mol).</param>
        /// <param name="n_phases">Output integer: number of phases that we know are present.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_ph_c(
            ref double pressure, ref double enthalpy, 
            ref int n_phases, [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flashes a mixture at constant pressure and entropy.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="entropy">Input double: entropy (J/mol-K).</param>
        /// <param name="n_phases">Output integer: number of phases that we know are present.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_ps_c(
            ref double pressure, ref double entropy, ref int n_phases, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flashes a mixture at constant temperature and molar density.
        /// </summary>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="density">Input double: molar density (mol/m3).</param>
        /// <param name="n_phases">Output integer: number of phases that we know are present.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_td_c(
            ref double temperature, ref double density, ref int n_phases, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flashes a mixture at constant internal energy and molar density.
        /// </summary>
        /// <param name="internal_energy">Input double: internal energy (J/mol).</param>
        /// <param name="density">Input double: molar density (mol/m3).</param>
        /// <param name="n_phases">Output integer: number of phases that we know are present.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_ud_c(
            ref double internal_energy, ref double density, ref int n_phases, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flashes a two-phase mixture at a specified pressure and vapor quality.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="quality">Input double: vapor quality.</param>
        /// <param name="quality_basis">Input integer: basis of the vapor quality.</param>
        /// <param name="n_phases">Output integer: number of phases that we know are present.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_pq_c(
            ref double pressure, ref double quality, ref int quality_basis, 
            ref int n_phases, [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flashes a two-phase mixture at a specified temperature and vapor quality.
        /// </summary>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="quality">Input double: vapor quality.</param>
        /// <param name="quality_basis">Input integer: basis of the vapor quality.</param>
        /// <param name="n_phases">Output integer: number of phases that we know are present.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_flash_tq_c(
            ref double temperature, ref double quality, ref int quality_basis, 
            ref int n_phases, [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Finds the bubble pressure of a mixture at constant temperature..
        /// </summary>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="pressure_below">Input double: Pressure (Pa) (lower bound to pressure search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="pressure_above">Input double: Pressure (Pa) (upper bound to pressure search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_bubble_p_c(
            ref double temperature, ref double pressure_below, ref double pressure_above, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Finds the bubble temperature of a mixture at constant pressure.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature_below">Input double: Temperature (K) (lower bound to temperature search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="temperature_above">Input double: Temperature (K) (upper bound to temperature search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_bubble_t_c(
            ref double pressure, ref double temperature_below, ref double temperature_above, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flash a mixture at constant temperature to find the dew pressure.
        /// </summary>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="pressure_below">Input double: Pressure (Pa) (lower bound to pressure search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="pressure_above">Input double: Pressure (Pa) (upper bound to pressure search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_dew_p_c(
            ref double temperature, ref double pressure_below, ref double pressure_above, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Flash a mixture at constant pressure to find the dew temperature.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature_below">Input double: Temperature (K) (lower bound to temperature search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="temperature_above">Input double: Temperature (K) (upper bound to temperature search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_dew_t_c(
            ref double pressure, ref double temperature_below, ref double temperature_above, 
            [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Returns the maximum number of phases possible in any thermodynamic state.
        /// </summary>
        /// <param name="n">Output integer: maximum number of phases possible in any thermodynamic.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_phase_count_c(ref int n, ref int stat);


        /// <summary>
        /// Calculates a value representing how likely something would be to float (bouyancy) vs. sink (or freeze) for different thermodynamic patterns.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="n">Input double: number of 'pressure' values in the array.</param>
        /// <param name="values">Output array of doubles with length (n, 28): for a given phase (fluid = 0, solid = 7, Ih-solid = 21), the chemical hydrate formation driving force (J/mol) times the density (mol/m3) = (J/m3).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_freezing_propensity_c(
            ref double pressure, ref double temperature, ref int n, [Out] double[] values, 
            ref int stat
        );


        /// <summary>
        /// Returns the hydrate formation TEMPERATURE for a given pressure (and currently defined hydrate model).
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature_below">Input double: Temperature (K) (lower bound to temperature search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="temperature_above">Input double: Temperature (K) (upper bound to temperature search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="hydrate_type_id">Input integer: hydrate type: 1 for sI, 2 for sII.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_hydrate_formation_temperature_c(
            ref double pressure, ref double temperature_below, ref double temperature_above, 
            ref int hydrate_type_id, [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Returns the hydrate formation PRESSURE for a given temperature (and currently defined hydrate model).
        /// </summary>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="pressure_below">Input double: Pressure (Pa) (lower bound to pressure search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="pressure_above">Input double: Pressure (Pa) (upper bound to pressure search limits for which this routine is guaranteed to be able to attempt a flash and evaluate the thermodynamic properties).</param>
        /// <param name="hydrate_type_id">Input integer: hydrate type: 1 for sI, 2 for sII.</param>
        /// <param name="alerts">Output integer array of size of at least 'nmaxalerts': see Alert codes.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_hydrate_formation_pressure_c(
            ref double temperature, ref double pressure_below, ref double pressure_above, 
            ref int hydrate_type_id, [Out] int[] alerts, ref int stat
        );


        /// <summary>
        /// Returns 1D arrays of P(formation) and T(formation) values at equal intervals for a given pressure range and the currently defined hydrate model.
        /// </summary>
        /// <param name="pmin">Input double: minimum P(formation) for equilibrium curve.</param>
        /// <param name="pmax">Input double: maximum P(formation) for equilibrium curve.</param>
        /// <param name="n">Input integer: number of equally spaced points between pmin and pmax.</param>
        /// <param name="pvals">Output array of doubles with length 'n': P(formation) values.</param>
        /// <param name="tvals">Output array of doubles with length 'n': T(formation) values correspondig to each P(formation) for a given CSMGem fluid model.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_hydrate_equilibrium_curve_c(
            ref double pmin, ref double pmax, ref int n, [Out] double[] pvals, [Out] double[] tvals, 
            ref int stat
        );


        /// <summary>
        /// Version of tf_find_hydrate_equilibrium_curve with progress reporting and user cancellation.
        /// </summary>
        /// <param name="pmin">Input double: minimum P(formation) for equilibrium curve.</param>
        /// <param name="pmax">Input double: maximum P(formation) for equilibrium curve.</param>
        /// <param name="n">Input integer: number of equally spaced points between pmin and pmax.</param>
        /// <param name="pvals">Output array of doubles with length 'n': P(formation) values.</param>
        /// <param name="tvals">Output array of doubles with length 'n': T(formation) values correspondig to each P(formation) for a given CSMGem fluid model.</param>
        /// <param name="callback">Progress callback invoked as each hydrate formation point is calculated.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_hydrate_equilibrium_curve_progress_c(
            ref double pmin, ref double pmax, ref int n, [Out] double[] pvals, [Out] double[] tvals, 
            ProgressCurve callback, ref int stat
        );


        /// <summary>
        /// Returns the id of a data source from its key.
        /// </summary>
        /// <param name="i1_src_key">Input string with maximum of 'str_array_size' characters: key of the data source.</param>
        /// <param name="src_id">Output integer: id of the data source.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_lookup_src_id_c(
            [In] byte[] i1_src_key, ref int src_id, ref int stat
        );


        /// <summary>
        /// Returns reference information for a data source.
        /// </summary>
        /// <param name="src_id">Input integer: id of the data source.</param>
        /// <param name="i1_src_key">Output string with maximum of 'str_array_size' characters: key of the data source.</param>
        /// <param name="i1_citation">Output string with maximum of 'str_array_size' characters: citation of the data source.</param>
        /// <param name="i1_url">Output string with maximum of 'str_array_size' characters: address of the data source.</param>
        /// <param name="i1_jess_id">Output string with maximum of 'str_array_size' characters: external id of the data source.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_ref_info_c(
            ref int src_id, [Out] byte[] i1_src_key, [Out] byte[] i1_citation, [Out] byte[] i1_url, 
            [Out] byte[] i1_jess_id, ref int stat
        );


        /// <summary>
        /// Returns the version strings of the DLL.
        /// </summary>
        /// <param name="i1_version_short">Output string with maximum of 'str_array_size' characters: short version.</param>
        /// <param name="i1_version_long">Output string with maximum of 'str_array_size' characters: long version.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_version_string_c(
            [Out] byte[] i1_version_short, [Out] byte[] i1_version_long
        );


        /// <summary>
        /// Returns whether the DLL licence is valid.
        /// </summary>
        /// <param name="i_valid">Output integer: 1 if valid, 0 if not.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_license_valid_c(
            ref int i_valid
        );


        /// <summary>
        /// Gets the default thermodynamic models.
        /// </summary>
        /// <param name="fluid_model">Output integer: thermodynamic model used to calculate fluid phase properties.</param>
        /// <param name="solid_model">Output integer: thermodynamic model used to calculate solid phase properties.</param>
        /// <param name="transport_model">Output integer: thermodynamic model used to calculate transport properties.</param>
        /// <param name="hydrate_model">Output integer: thermodynamic model used to calculate hydrate phase properties.</param>
        /// <param name="hydrate_type">Output integer: structure type of the solid hydrate.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_default_models_c(
            ref int fluid_model, ref int solid_model, ref int transport_model, 
            ref int hydrate_model, ref int hydrate_type, ref int stat
        );

        /// <summary>
        /// Set user-specified pressure and temperature and calculate fluid phase properties.
        /// </summary>
        /// <param name="pmpa">Input double: pressure (MPa).</param>
        /// <param name="tk">Input double: temperature (K).</param>
        /// <param name="phase_hint">Input integer: if phase is unknown, 0; if chargeable phase found, 1; if only non-chargeable fluid phases found, 2.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_fluid_phase_c(
            ref double pmpa, ref double tk, ref int phase_hint, ref int stat
        );


        /// <summary>
        /// Set user-specified pressure and temperature and calculate solid phase properties.
        /// </summary>
        /// <param name="pmpa">Input double: pressure (MPa).</param>
        /// <param name="tk">Input double: temperature (K).</param>
        /// <param name="n_phases">Input integer: Unknown.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_set_solid_phases_c(
            ref double pmpa, ref double tk, ref int n_phases, ref int stat
        );

        /// <summary>
        /// EQH2 subroutine: hydrogen equilibrium ratio for normal vs. parahydrogen.
        /// </summary>
        /// <param name="tk">Input double: temperature (K).</param>
        /// <param name="ratio">Output double: the ratio of molar densities of para-hydrogen to ortho-hydrogen. If `ratio = 1.0`, then the hydrogen will be 100% ortho at this temperature (cx98).</param>
        /// <param name="stat">Output integer 'stat': return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_eqh2_ratio_c(
            ref double tk, ref double ratio, ref int stat
        );


        /// <summary>
        /// Water activity for common aqueous electrolyte systems.
        /// </summary>
        /// <param name="i1_electrolyte_name">Input string with a maximum size of 'str_array_size': ID of the target electrolyte.</param>
        /// <param name="concentration">Input array of doubles of size two: pertinent electrolyte concentration.</param>
        /// <param name="units">Input integer: bitmask: 1 = molality, 2 = molarity, 4 = mass concentration.</param>
        /// <param name="water_activity">Output double: resulting water activity.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_water_activity_c(
            [In] byte[] i1_electrolyte_name, 
            [In] double[] concentration, ref int units, ref double water_activity, ref int stat
        );


        /// <summary>
        /// Pseudocomponent lumping by range with specified molecular weight.
        /// </summary>
        /// <param name="pscin">Input array of doubles of size (npsc, 3): initial pseudocomponents.</param>
        /// <param name="npsc">Input integer: number of initial pseudocomponents.</param>
        /// <param name="npsfin">Input integer: desired number of final pseudocomponents.</param>
        /// <param name="nh">Input integer: number of heavy fractions (always zero).</param>
        /// <param name="mdlf">Input integer: thermodynamic model to use for 'vlspcf' subroutine, if necessary (until otherwise noted).  0 = CPA, 1 = ESD, 2 = SRK, 3 = PR.  Cannot be 'CSMGem' (enumeration == 4) or 'Weighted' (enumeration == 5) fluid model.</param>
        /// <param name="sldtyp">Input integer: 1 for 'floating' solid, 2 for 'sinking' solid.</param>
        /// <param name="pscout">Output array of doubles with maximum size of 'pscin': final pseudocomponents.</param>
        /// <param name="cnint">Output array of doubles with maximum size of 'pscin': ranges of Tb's of roinal components represented by each pseudocomponent.</param>
        /// <param name="mwint">Output array of doubles with maximum size of 'pscin': tweaked molecular weights of initial pseudocomponents for when they're according to Tb conditions.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_pseudo_lump_c(
            [In] double[,] pscin, ref int npsc, ref int npsfin, ref int nh, ref int mdlf, ref int sldtyp, 
            [Out] double[,] pscout, [Out] double[] cnint, [Out] double[] mwint, 
            ref int stat
        );


        /// <summary>
        /// Estimates basic properties for each pseudocomponent based on input parameters.
        /// </summary>
        /// <param name="inarr">Input array of doubles: pseudocomponent properties.</param>
        /// <param name="npsc">Input integer: number of components: number of rows in 'inarr'.</param>
        /// <param name="intyp">Input array of input integers: input property options.</param>
        /// <param name="mdlf">Input integer: thermodynamic model to use for 'vlspcf' subroutine, if necessary (until otherwise noted).  0 = CPA, 1 = ESD, 2 = SRK, 3 = PR.  Cannot be 'CSMGem' (enumeration == 4) or 'Weighted' (enumeration == 5) fluid model.</param>
        /// <param name="outarr">Output array of doubles with size of 'inarr' (8, npsc): estimated properties.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_estimate_pseudo_c(
            [In] double[,] inarr, ref int npsc, [In] int[,] intyp, ref int mdlf, 
            [Out] double[,] outarr, ref int stat
        );


        /// <summary>
        /// Pseudocomponent molar distribution.
        /// </summary>
        /// <param name="alpha">Input double: Alpha parameter.</param>
        /// <param name="eta">Input double: Eta parameter.</param>
        /// <param name="mwplus">Input double: molecular weight of pseudocomponents.</param>
        /// <param name="nfrac">Input integer: number of pseudocomponents.</param>
        /// <param name="outarr">Output array of doubles with size of (2, nfrac): distribution and zfrac arrays for each pseudocomponent.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_pseudo_dist_c(
            ref double alpha, ref double eta, ref double mwplus, ref int nfrac, 
            [Out] double[,] outarr, ref int stat
        );


        /// <summary>
        /// Returns transition temperatures at the specified pressure for all solids in the currently defined fluid.
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="n_transitions">Output integer: number of transition temperatures for the currently defined fluid at the inputted pressure.</param>
        /// <param name="alerts">Output array of integers with at least 'nmaxalerts' members: best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_solid_transitions_c(
            ref double pressure, ref int n_transitions, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Returns transition condition(s) (e.g., "ice-II-liquid-water") at the specified pressure, temperature (or both).
        /// </summary>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="alerts">Output array of integers with at least 'nmaxalerts' members: best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_find_hset_solid_transition_c(
            ref double pressure, ref double temperature, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Returns information for the i-th transition.
        /// </summary>
        /// <param name="idx">Input integer: index of the transition (from 1 through 'n_transitions').</param>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="vls_molar">Output array of doubles with at least 'nmaxalerts' members: molar volumes/compositions of each phase.</param>
        /// <param name="vls_mass">Output array of doubles with at least 'nmaxalerts' members: mass volumes/compositions of each phase.</param>
        /// <param name="i1_transition_type">Output string with maximum of 'str_array_size' characters: type of the i-th transition.</param>
        /// <param name="i1_solids_formed">Output string with maximum of 'str_array_size' characters: solids that form at the transition.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_solid_transition_info_c(
            ref int idx, ref double temperature, [Out] double[] vls_molar, [Out] double[] vls_mass, 
            [Out] byte[] i1_transition_type, [Out] byte[] i1_solids_formed, 
            ref int stat
        );


        /// <summary>
        /// Returns points from a wax or hydrate solid-precipitation phase envelope with an equally spaced P and T axes, along with CSMGem-compatible solubility points, and console output.
        /// </summary>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="tmin">Input double: minimum temperature (K).</param>
        /// <param name="tmax">Input double: maximum temperature (K).</param>
        /// <param name="n">Input integer: number of equally spaced points between pmin and pmax.</param>
        /// <param name="i_wax_only">Input integer: whether you want just wax precipitation or wax and fluid-type envelopes.</param>
        /// <param name="points">Output array of doubles of size of (n, nmaxalerts): points from the solid-precipitation loop.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_get_solid_precipitation_curve_c(
            ref double pmin, ref double pmax, ref double tmin, ref double tmax, 
            ref int n, ref int i_wax_only, [Out] double[,] points, 
            ref int stat
        );


        /// <summary>
        /// Version of tf_get_solid_precipitation_curve with progress reporting and user cancellation.
        /// </summary>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="tmin">Input double: minimum temperature (K).</param>
        /// <param name="tmax">Input double: maximum temperature (K).</param>
        /// <param name="n">Input integer: number of equally spaced points between pmin and pmax.</param>
        /// <param name="i_wax_only">Input integer: whether you want just wax precipitation or wax and fluid-type envelopes.</param>
        /// <param name="points">Output array of doubles of size of (n, nmaxalerts): points from the solid-precipitation loop.</param>
        /// <param name="callback">Progress callback invoked as each solid-precipitation point is calculated.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_solid_precipitation_curve_progress_c(
            ref double pmin, ref double pmax, ref double tmin, ref double tmax, 
            ref int n, ref int i_wax_only, [Out] double[,] points, 
            ProgressCurve callback, ref int stat
        );

        /// <summary>
        /// Solubility in ppm for methane, CO2, or hydrogen sulfide in hydrocarbon fluids, wax, or hydrates.
        /// </summary>
        /// <param name="idx_solute">Input integer: ISID: 6 = Cmax, 8 = Ptn_2, 10 = CO2solid; Others = index of fluid consituent.</param>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="molar_solubility">Output double: molar solubility (ppm mol).</param>
        /// <param name="mass_solubility">Output double: mass solubility (ppm_wt).</param>
        /// <param name="alerts">Output array of integers with at least 'nmaxalerts' members: best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_solubility_c(
            ref int idx_solute, ref double pressure, ref double temperature, 
            ref double molar_solubility, ref double mass_solubility, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Version of tf_solubility with progress reporting and user cancellation.
        /// </summary>
        /// <param name="idx_solute">Input integer: ISID: 6 = Cmax, 8 = Ptn_2, 10 = CO2solid; Others = index of fluid consituent.</param>
        /// <param name="pressure">Input double: pressure (Pa).</param>
        /// <param name="temperature">Input double: temperature (K).</param>
        /// <param name="molar_solubility">Output double: molar solubility (ppm mol).</param>
        /// <param name="mass_solubility">Output double: mass solubility (ppm_wt).</param>
        /// <param name="alerts">Output array of integers with at least 'nmaxalerts' members: best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="callback">Progress callback invoked as each solubility algorithm pass is evaluated.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_solubility_progress_c(
            ref int idx_solute, ref double pressure, ref double temperature, 
            ref double molar_solubility, ref double mass_solubility, [Out] int[] alerts, 
            ProgressCurve callback, ref int stat
        );


        /// <summary>
        /// Runs the 'standard test set' with user-defined feeds to make sure data updates, etc. didn't mess anything up.  See 'tf_user_tests.txt' for info on the test sets.
        /// </summary>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_test_c(
            ref int stat
        );


        /// <summary>
        /// Runs a user-specified test set (at specified path) for validation.  Outputs CSV files into current user folder: test complete passing sets, failing tests only, and a json file that can be open with CSMGem.
        /// </summary>
        /// <param name="i1_in_file">Input string with maximum of 'str_array_size' characters: Path and name of test set input file.</param>
        /// <param name="i1_out_file">Input string with maximum of 'str_array_size' characters: Path and name of output test set, detailed log ('.csv').</param>
        /// <param name="i1_log_file">Input string with maximum of 'str_array_size' characters: Path and name of brief log ('.log').</param>
        /// <param name="n_tests">Input/output integer: number of tests.</param>
        /// <param name="n_passed">Input/output integer: number of tests passed.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_run_test_set_c(
            [In] byte[] i1_in_file, [In] byte[] i1_out_file, [In] byte[] i1_log_file, 
            ref int n_tests, ref int n_passed, ref int stat
        );


        /// <summary>
        /// Input value and in and out unit names for some example outputs.
        /// </summary>
        /// <param name="input">Input double: input value.</param>
        /// <param name="unit_in">Input integer: unit of the input value.</param>
        /// <param name="unit_out">Input integer: desired unit of the 'output' value.</param>
        /// <param name="output">Output double: 'input' value converted to 'unit_out'.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_convert_unit_c(
            ref double input, ref int unit_in, ref int unit_out, ref double output, ref int stat
        );


        /// <summary>
        /// Converts an intensive property's input value from one mass-related unit to another, assuming a specific molar weight.
        /// </summary>
        /// <param name="input">Input double: input value.</param>
        /// <param name="molar_mass">Input double: molar mass (kg/mmol).</param>
        /// <param name="unit_in">Input integer: unit of the input value.</param>
        /// <param name="unit_out">Input integer: desired unit of the 'output' value.</param>
        /// <param name="output">Output double: 'input' value converted to 'unit_out'.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_convert_intensive_unit_c(
            ref double input, ref double molar_mass, 
            ref int unit_in, ref int unit_out, ref double output, ref int stat
        );


        /// <summary>
        /// Converts a composition between the various CSMGem conventions.
        /// </summary>
        /// <param name="n">Input integer: number of components (length of 'z_in' and/or 'z_out').</param>
        /// <param name="z_in">Input array of doubles with length 'n': input composition.</param>
        /// <param name="mw">Input array of doubles with length 'n': molar weights.</param>
        /// <param name="comp_type_in">Input integer: input composition basis.</param>
        /// <param name="comp_type_out">Input integer: output composition basis.</param>
        /// <param name="z_out">Output array of doubles with length 'n': converted composition.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_convert_composition_c(
            ref int n, [In] double[] z_in, [In] double[] mw, 
            ref int comp_type_in, ref int comp_type_out, [Out] double[] z_out, 
            ref int stat
        );


        /// <summary>
        /// Makes various property input and output value strings into their intensive counterparts.
        /// </summary>
        /// <param name="unit_in">Input/output integer: input unit (converted down to intensive unit).</param>
        /// <param name="basis">Input integer: basis.</param>
        /// <param name="unit_out">Input integer: output unit (converted down to intensive unit).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_to_intensive_c(
            ref int unit_in, ref int basis, ref int unit_out, ref int stat
        );


        /// <summary>
        /// Predicts fluid binary interaction coefficient data from a tuned binary interaction parameter coefficient set.
        /// </summary>
        /// <param name="n_points">Input integer: number of output data points to predict.  Must match the length of all data inputs.</param>
        /// <param name="n_comps">Input integer: number of components in the thermodynamic system.</param>
        /// <param name="n_parameters">Input integer: number of tuning parameters to use for thermodynamic prediction, the length of all 'parameters' arrays that follow.</param>
        /// <param name="pair">Input integer: binary feed components' ids (array of size 2).  Order does not matter.</param>
        /// <param name="bip_set">Input integer: parameter set to use for the calculation.  0 = default BIPs ('k'), 1 = GC PSRK BIPs ('k') from H(MT)2, and 2 = GC SRK_HV BIPs ('l').</param>
        /// <param name="selected">Input array of integer IDs with size 'n_comps': which parameter set to use for each component in the thermodynamic system.</param>
        /// <param name="temperature">Input array of doubles of length 'n_points': temperature, K.</param>
        /// <param name="pressure">Input array of doubles of length 'n_points': pressure, Pa.</param>
        /// <param name="composition">Input array of doubles with size of (n_points, n_comps): composition.</param>
        /// <param name="kinds">Input array of integers with length 'n_parameters': array of IDs for which property to use for each tuning parameter in the thermodynamic set.</param>
        /// <param name="components">Input array of integer IDs with length 'n_parameters': component ID to use for parameter needing one, else ignored (-1).</param>
        /// <param name="coefficients">Input array of doubles with length 'n_parameters': coefficient set to tune the thermodynamic system against.</param>
        /// <param name="predictions">Output array of doubles with length 'n_points': predicted thermodynamic data in units appropriate to the BIP's source.  'kij' in K^-0.5 and 'lij' in cXX.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_predict_fluid_bip_c(
            ref int n_points, ref int n_comps, ref int n_parameters, [In] int[] pair, 
            ref int bip_set, [In] int[] selected, 
            [In] double[] temperature, [In] double[] pressure, [In] double[,] composition, 
            [In] int[] kinds, [In] int[] components, [In] double[] coefficients, 
            [Out] double[] predictions, ref int stat
        );


        /// <summary>
        /// Tunes a binary interaction parameter set against fluid binary interaction coefficient data.
        /// </summary>
        /// <param name="n_points">Input integer: number of data points.</param>
        /// <param name="n_comps">Input integer: number of components in the thermodynamic system.</param>
        /// <param name="n_parameters">Input integer: number of tuning parameters to use for thermodynamic prediction, the length of all 'parameters' arrays that follow.</param>
        /// <param name="pair">Input array of integers with length 2: Indexes of the binary pair (array of size 2).  Order doesn't matter.</param>
        /// <param name="bip_set">Input integer: parameter set to use for the calculation.  0 = default BIPs ('k'), 1 = GC PSRK BIPs ('k') from H(MT)2, and 2 = GC SRK_HV BIPs ('l').</param>
        /// <param name="selected">Input array of integer IDs with size 'n_comps': which parameter set to use for each component in the thermodynamic system.</param>
        /// <param name="temperature">Input array of doubles of length 'n_points': temperature, K.</param>
        /// <param name="pressure">Input array of doubles of length 'n_points': pressure, Pa.</param>
        /// <param name="composition">Input array of doubles with size of (n_points, n_comps): composition.</param>
        /// <param name="kinds">Input array of integers with length 'n_parameters': array of IDs for which property to use for each tuning parameter in the thermodynamic set.</param>
        /// <param name="components">Input array of integer IDs with length 'n_parameters': component ID to use for parameter needing one, else ignored (-1).</param>
        /// <param name="observed">Input array of doubles with 'n_points': observed thermodynamic data, K^-0.5 for 'kij' and cXX for 'lij'.</param>
        /// <param name="initial">Input array of doubles with length 'n_parameters': initial coefficient set to tune the thermodynamic system against.</param>
        /// <param name="lower">Input array of doubles with length 'n_parameters': lower bound for coefficient optimization.</param>
        /// <param name="upper">Input array of doubles with length 'n_parameters': upper bound for coefficient optimization.</param>
        /// <param name="scales">Input array of doubles with length 'n_parameters': scaling estimate for coefficient optimization.</param>
        /// <param name="weights">Input array of doubles with length 'n_points': weighting for data points in MLS.  Null (->1.0) for all.</param>
        /// <param name="max_iterations">Input integer: maximum number of MLS iterations to perform.</param>
        /// <param name="coefficients">Output array of doubles with length 'n_parameters': tuned coefficient set to tune the thermodynamic system against.</param>
        /// <param name="errors">Output array of doubles with length 'n_parameters': 1-sigma standard errors for tuned coefficient set.</param>
        /// <param name="covariance">Output matrix of doubles with size ('n_parameters', 'n_parameters'): upper triangle of the covariance estimate of the coefficient set.  See 'stat' for error.</param>
        /// <param name="residuals">Output array of doubles with length 'n_points': tuned overall effective residuals ((observed - predicted) / effective_sigma), 1-to-1 with observed data.</param>
        /// <param name="objective">Output double: tuned overall objective function: ( sum(residuals^2) - sum(weights) ) / 2.</param>
        /// <param name="diagnostics">Output integer: 3-char array of label numbers (IDs) for best matching optimization criteria result: gradient-optimization status codes: atol, rtol, time-limit, etc.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_tune_fluid_bip_c(
            ref int n_points, ref int n_comps, ref int n_parameters, [In] int[] pair, 
            ref int bip_set, [In] int[] selected, 
            [In] double[] temperature, [In] double[] pressure, [In] double[,] composition, 
            [In] int[] kinds, [In] int[] components, [In] double[] observed, [In] double[] initial, 
            [In] double[] lower, [In] double[] upper, [In] double[] scales, 
            [In] double[] weights, ref int max_iterations, 
            [Out] double[] coefficients, [Out] double[] errors, [Out] double[,] covariance, 
            [Out] double[] residuals, ref double objective, [Out] int[] diagnostics, 
            ref int stat
        );

        /// <summary>
        /// Returns temperatures for synthetic hydrate data with a selected hydrate model and a developer-supplied composition (DLL).
        /// </summary>
        /// <param name="n_points">Input integer: number of data points.</param>
        /// <param name="n_comps">Input integer: number of components in the thermodynamic system.</param>
        /// <param name="n_parameters">Input integer: number of tuning parameters to use for thermodynamic prediction.</param>
        /// <param name="former">Input integer: former store for tuned parameter set.</param>
        /// <param name="selected">Input array of integers with length 'n_comps': which tuned parameter set to use for each component in the thermodynamic system.</param>
        /// <param name="pressure">Input array of doubles with length 'n_points': pressure (Pa).</param>
        /// <param name="composition">Input array of doubles with size of (n_points, n_comps): composition.</param>
        /// <param name="structures">Input array of integers with length 'n_comps': whether each component can form sI and/or sII hydrates (data).</param>
        /// <param name="reference">Input array of integers with length 'n_comps': whether each component has transferability, distinct bulk tuning data, or no data.</param>
        /// <param name="coefficients">Input array of doubles with length 'n_parameters': coefficient set to tune the thermodynamic system against.</param>
        /// <param name="lower">Input array of doubles with length 'n_parameters': lower bound for tuned temperature.</param>
        /// <param name="upper">Input array of doubles with length 'n_parameters': upper bound for tuned temperature.</param>
        /// <param name="x_tolerance">Input double: absolute convergence tolerance: acceptable width of last bracket.</param>
        /// <param name="residual_tolerance">Input double: residual convergence tolerance: acceptable residual response from last bracket.</param>
        /// <param name="max_iterations">Input integer: maximum number of MLS iterations to perform.</param>
        /// <param name="temperature">Output array of doubles with length 'n_points': tuned temperature associated.</param>
        /// <param name="residuals">Output array of doubles with length 'n_points': resulting stress at tuned temperature (residual).</param>
        /// <param name="diagnostics">Output array of integers with size of (n_points, 4): optimization diagnostics.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_generate_hydrate_zhu_temperatures_c(
            ref int n_points, ref int n_comps, ref int n_parameters, ref int former, [In] int[] selected, 
            [In] double[] pressure, [In] double[,] composition, [In] int[] structures, [In] int[] reference, 
            [In] double[] coefficients, [In] double[] lower, [In] double[] upper, 
            ref double x_tolerance, ref double residual_tolerance, 
            ref int max_iterations, [Out] double[] temperature, [Out] double[] residuals, [Out] int[,] diagnostics, 
            ref int stat
        );


        /// <summary>
        /// Retrieves residual predictions for synthetic hydrate data with a selected hydrate model and a developer-supplied composition (DLL).
        /// </summary>
        /// <param name="n_points">Input integer: number of data points.</param>
        /// <param name="n_comps">Input integer: number of components in the thermodynamic system.</param>
        /// <param name="n_parameters">Input integer: number of tuning parameters to use for thermodynamic prediction, the length of all 'parameters' arrays that follow.</param>
        /// <param name="former">Input integer: former store for tuned parameter set.</param>
        /// <param name="selected">Input array of integers with length 'n_comps': which tuned parameter set to use for each component in the thermodynamic system.</param>
        /// <param name="temperature">Input array of doubles with length 'n_points': temperature (K).</param>
        /// <param name="pressure">Input array of doubles with length 'n_points': pressure (Pa).</param>
        /// <param name="composition">Input array of doubles with size of (n_points, n_comps): composition.</param>
        /// <param name="structures">Input array of integers with length 'n_comps': whether each component can form sI and/or sII hydrates (data).</param>
        /// <param name="reference">Input array of integers with length 'n_comps': whether each component has transferability, distinct bulk tuning data, or no data.</param>
        /// <param name="coefficients">Input array of doubles with length 'n_parameters': coefficient set to tune the thermodynamic system against.</param>
        /// <param name="residuals">Output array of doubles with length 'n_points': resulting stress at tuned temperature (residual).</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_evaluate_hydrate_zhu_c(
            ref int n_points, ref int n_comps, ref int n_parameters, ref int former, [In] int[] selected, 
            [In] double[] temperature, [In] double[] pressure, [In] double[,] composition, 
            [In] int[] structures, [In] int[] reference, [In] double[] coefficients, 
            [Out] double[] residuals, ref int stat
        );


        /// <summary>
        /// Tunes a hydrate dissociation model parameter set against i.i.d. data.
        /// </summary>
        /// <param name="n_points">Input integer: number of data points.</param>
        /// <param name="n_comps">Input integer: number of components in the thermodynamic system.</param>
        /// <param name="n_parameters">Input integer: number of tuning parameters to use for thermodynamic prediction.</param>
        /// <param name="former">Input integer: former store for tuned parameter set.</param>
        /// <param name="selected">Input array of integers with length 'n_comps': which tuned parameter set to use for each component in the thermodynamic system.</param>
        /// <param name="temperature">Input array of doubles with length 'n_points': observed temperature to use in fitting (K).</param>
        /// <param name="pressure">Input array of doubles with length 'n_points': pressure (Pa).</param>
        /// <param name="composition">Input array of doubles with size of (n_points, n_comps): composition.</param>
        /// <param name="structures">Input array of integers with length 'n_comps': whether each component can form sI and/or sII hydrates (data).</param>
        /// <param name="reference">Input array of integers with length 'n_comps': whether each component has transferability, distinct bulk tuning data, or no data.</param>
        /// <param name="initial">Input array of doubles with length 'n_parameters': initial coefficient set to tune the thermodynamic system against.</param>
        /// <param name="lower">Input array of doubles with length 'n_parameters': lower bound for coefficient optimization.</param>
        /// <param name="upper">Input array of doubles with length 'n_parameters': upper bound for coefficient optimization.</param>
        /// <param name="scales">Input array of doubles with length 'n_parameters': scaling estimate for coefficient optimization.</param>
        /// <param name="weights">Input array of doubles with length 'n_points': temperature weighting factor (.00001-200.0, vapor-pressure weights) for MLS data point.  NULL -> 1.0 for all.</param>
        /// <param name="max_iterations">Input integer: maximum number of MLS iterations to perform.</param>
        /// <param name="coefficients">Output array of doubles with length 'n_parameters': tuned coefficient set to tune the thermodynamic system against.</param>
        /// <param name="errors">Output array of doubles with length 'n_parameters': coefficient set tuner backs.</param>
        /// <param name="covariance">Output matrix of doubles with size ('n_parameters', 'n_parameters'): covariance back from solver.</param>
        /// <param name="residuals">Output array of doubles with length 'n_points': tuned overall effective residuals.</param>
        /// <param name="objective">Output double: tuned overall effective objective function.</param>
        /// <param name="diagnostics">Output integer: 3-char array of label numbers (IDs) for best matching optimization criteria result: gradient-optimization status codes: atol, rtol, time-limit, etc.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_tune_hydrate_zhu_c(
            ref int n_points, ref int n_comps, ref int n_parameters, ref int former, [In] int[] selected, 
            [In] double[] temperature, [In] double[] pressure, [In] double[,] composition, 
            [In] int[] structures, [In] int[] reference, 
            [In] double[] initial, [In] double[] lower, [In] double[] upper, [In] double[] scales, 
            [In] double[] weights, ref int max_iterations, 
            [Out] double[] coefficients, [Out] double[] errors, [Out] double[,] covariance, [Out] double[] residuals, 
            ref double objective, [Out] int[] diagnostics, 
            ref int stat
        );


        /// <summary>
        /// Initializes the DLL.
        /// </summary>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_init_c(
            ref int stat
        );


        /// <summary>
        /// Get phase envelope with full options.
        /// </summary>
        /// <param name="tmin">Input double: minimum temperature (K).</param>
        /// <param name="tmax">Input double: maximum temperature (K).</param>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="nt">Input integer: number of temperature axis steps.</param>
        /// <param name="np">Input integer: number of pressure axis steps.</param>
        /// <param name="tolt">Input double: desired actual temperature step (K).</param>
        /// <param name="tolp">Input double: desired actual temperature step (Pa).</param>
        /// <param name="nmaxpoints">Input integer: maximum number of total points to return, do not exceed 512.</param>
        /// <param name="nmaxboundaries">Input integer: maximum number of boundaries to return, do not exceed 128.</param>
        /// <param name="boundary_points">Output array of arrays: phase envelope points: boundary_points[i_boundary, i_point, i_tp]. i_tp: temperature = 0, pressure = 1.</param>
        /// <param name="i1_boundary_types">Output array of strings with dimensions (n_phases, 64): descriptive label for given boundary.</param>
        /// <param name="n_points">Output array of integers with dimensions (n_boundaries): number of points for each boundary.</param>
        /// <param name="n_boundaries">Output integer: number of zones/boundary extents returned.</param>
        /// <param name="n_evaluations">Output integer: number of evaluations performed to plot the envelope.</param>
        /// <param name="alerts">Output array of integers with at least 'nmaxalerts' members: best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_full_c(
            ref double tmin, ref double tmax, ref double pmin, ref double pmax, ref int nt, 
            ref int np, ref double tolt, ref double tolp, ref int nmaxpoints, ref int nmaxboundaries, 
            [Out] double[,,] boundary_points, [Out] byte[,] i1_boundary_types, 
            [Out] int[] n_points, ref int n_boundaries, ref int n_evaluations, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Version of tf_phase_env_full with progress reporting and user cancellation.
        /// </summary>
        /// <param name="tmin">Input double: minimum temperature (K).</param>
        /// <param name="tmax">Input double: maximum temperature (K).</param>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="nt">Input integer: number of temperature axis steps.</param>
        /// <param name="np">Input integer: number of pressure axis steps.</param>
        /// <param name="tolt">Input double: desired actual temperature step (K).</param>
        /// <param name="tolp">Input double: desired actual temperature step (Pa).</param>
        /// <param name="nmaxpoints">Input integer: maximum number of total points to return, do not exceed 512.</param>
        /// <param name="nmaxboundaries">Input integer: maximum number of boundaries to return, do not exceed 128.</param>
        /// <param name="boundary_points">Output array of arrays: phase envelope points: boundary_points[i_boundary, i_point, i_tp], i_tp: temperature = 0, pressure = 1.</param>
        /// <param name="i1_boundary_types">Output array of strings with dimensions (n_phases, 64): descriptive label for given boundary.</param>
        /// <param name="n_points">Output array of integers with dimensions (n_boundaries): number of points for each boundary.</param>
        /// <param name="n_boundaries">Output integer: number of zones/boundary extents returned.</param>
        /// <param name="n_evaluations">Output integer: number of evaluations performed to plot the envelope.</param>
        /// <param name="alerts">Output array of integers with at least 'nmaxalerts' members: best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="report_progress">Progress callback invoked when a boundary is found or when flashing is complete.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_full_progress_c(
            ref double tmin, ref double tmax, ref double pmin, ref double pmax, ref int nt, 
            ref int np, ref double tolt, ref double tolp, ref int nmaxpoints, ref int nmaxboundaries, 
            [Out] double[,,] boundary_points, [Out] byte[,] i1_boundary_types, 
            [Out] int[] n_points, ref int n_boundaries, ref int n_evaluations, [Out] int[] alerts, 
            ProgressPhaseEnvelope report_progress, ref int stat
        );


        /// <summary>
        /// Get temperature-composition phase envelope with full options.
        /// </summary>
        /// <param name="p">Input double: pressure (Pa).</param>
        /// <param name="tmin">Input double: minimum temperature (K).</param>
        /// <param name="tmax">Input double: maximum temperature (K).</param>
        /// <param name="nz">Input integer: number of z-axis steps.</param>
        /// <param name="nt">Input integer: number of t-axis steps.</param>
        /// <param name="tolz">Input double: desired actual z step (mol/mol).</param>
        /// <param name="tolt">Input double: desired actual t step (K).</param>
        /// <param name="nmaxpoints">Input integer: maximum number of total points to return, do not exceed 512.</param>
        /// <param name="nmaxboundaries">Input integer: maximum number of boundaries to return, do not exceed 128.</param>
        /// <param name="boundary_points">Output array of arrays: phase envelope points: boundary_points[i_boundary, i_point, :], for zt: z = 0, temperature = 1, pressure = 2.</param>
        /// <param name="i1_boundary_types">Output array of input strings with limit of 'str_array_size' characters with dimensions (n_phases, 64): label for boundary.</param>
        /// <param name="n_points">Output array of integers with dimensions (n_boundaries): number of points for each boundary.</param>
        /// <param name="n_boundaries">Output integer: number of zones/boundary extents returned.</param>
        /// <param name="n_evaluations">Output integer: number of evaluations performed to plot the envelope.</param>
        /// <param name="alerts">Output array of integers of length 'nmaxalerts': best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_t_composition_c(
            ref double p, ref double tmin, ref double tmax, ref int nz, ref int nt, 
            ref double tolz, ref double tolt, ref int nmaxpoints, ref int nmaxboundaries, 
            [Out] double[,,] boundary_points, [Out] byte[,] i1_boundary_types, 
            [Out] int[] n_points, ref int n_boundaries, ref int n_evaluations, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Version of tf_phase_env_t_composition with progress reporting and user cancellation.
        /// </summary>
        /// <param name="p">Input double: pressure (Pa).</param>
        /// <param name="tmin">Input double: minimum temperature (K).</param>
        /// <param name="tmax">Input double: maximum temperature (K).</param>
        /// <param name="nz">Input integer: number of z-axis steps.</param>
        /// <param name="nt">Input integer: number of t-axis steps.</param>
        /// <param name="tolz">Input double: desired actual z step (mol/mol).</param>
        /// <param name="tolt">Input double: desired actual t step (K).</param>
        /// <param name="nmaxpoints">Input integer: maximum number of total points to return, do not exceed 512.</param>
        /// <param name="nmaxboundaries">Input integer: maximum number of boundaries to return, do not exceed 128.</param>
        /// <param name="boundary_points">Output array of arrays: phase envelope points: boundary_points[i_boundary, i_point, :], for zt: z = 0, temperature = 1, pressure = 2.</param>
        /// <param name="i1_boundary_types">Output array of input strings with limit of 'str_array_size' characters with dimensions (n_phases, 64): label for boundary.</param>
        /// <param name="n_points">Output array of integers with dimensions (n_boundaries): number of points for each boundary.</param>
        /// <param name="n_boundaries">Output integer: number of zones/boundary extents returned.</param>
        /// <param name="n_evaluations">Output integer: number of evaluations performed to plot the envelope.</param>
        /// <param name="alerts">Output array of integers of length 'nmaxalerts': best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="report_progress">Progress callback invoked when a boundary is found or when flashing is complete.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_t_composition_progress_c(
            ref double p, ref double tmin, ref double tmax, ref int nz, ref int nt, 
            ref double tolz, ref double tolt, ref int nmaxpoints, ref int nmaxboundaries, 
            [Out] double[,,] boundary_points, [Out] byte[,] i1_boundary_types, 
            [Out] int[] n_points, ref int n_boundaries, ref int n_evaluations, [Out] int[] alerts, 
            ProgressPhaseEnvelope report_progress, ref int stat
        );


        /// <summary>
        /// Get pressure-composition phase envelope with full options.
        /// </summary>
        /// <param name="t">Input double: temperature (K).</param>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="nz">Input integer: number of z-axis steps.</param>
        /// <param name="np">Input integer: number of p-axis steps.</param>
        /// <param name="tolz">Input double: desired actual z step (mol/mol).</param>
        /// <param name="tolp">Input double: desired actual p step (Pa).</param>
        /// <param name="nmaxpoints">Input integer: maximum number of total points to return, do not exceed 512.</param>
        /// <param name="nmaxboundaries">Input integer: maximum number of boundaries to return, do not exceed 128.</param>
        /// <param name="boundary_points">Output array of arrays: phase envelope points: boundary_points[i_boundary, i_point, :], for zt: z = 0, temperature = 1, pressure = 2.</param>
        /// <param name="i1_boundary_types">Output array of strings with limit of 'str_array_size' characters with dimensions (n_phases, 64): label for boundary.</param>
        /// <param name="n_points">Output array of integers with dimensions (n_boundaries): number of points for each boundary.</param>
        /// <param name="n_boundaries">Output integer: number of zones/boundary extents returned.</param>
        /// <param name="n_evaluations">Output integer: number of evaluations performed to plot the envelope.</param>
        /// <param name="alerts">Output array of integers of length 'nmaxalerts': best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_p_composition_c(
            ref double t, ref double pmin, ref double pmax, ref int nz, ref int np, 
            ref double tolz, ref double tolp, ref int nmaxpoints, ref int nmaxboundaries, 
            [Out] double[,,] boundary_points, [Out] byte[,] i1_boundary_types, 
            [Out] int[] n_points, ref int n_boundaries, ref int n_evaluations, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Version of tf_phase_env_p_composition with progress reporting and user cancellation.
        /// </summary>
        /// <param name="t">Input double: temperature (K).</param>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="nz">Input integer: number of z-axis steps.</param>
        /// <param name="np">Input integer: number of p-axis steps.</param>
        /// <param name="tolz">Input double: desired actual z step (mol/mol).</param>
        /// <param name="tolp">Input double: desired actual p step (Pa).</param>
        /// <param name="nmaxpoints">Input integer: maximum number of total points to return, do not exceed 512.</param>
        /// <param name="nmaxboundaries">Input integer: maximum number of boundaries to return, do not exceed 128.</param>
        /// <param name="boundary_points">Output array of arrays: phase envelope points: boundary_points[i_boundary, i_point, :], for zt: z = 0, temperature = 1, pressure = 2.</param>
        /// <param name="i1_boundary_types">Output array of strings with limit of 'str_array_size' characters with dimensions (n_phases, 64): label for boundary.</param>
        /// <param name="n_points">Output array of integers with dimensions (n_boundaries): number of points for each boundary.</param>
        /// <param name="n_boundaries">Output integer: number of zones/boundary extents returned.</param>
        /// <param name="n_evaluations">Output integer: number of evaluations performed to plot the envelope.</param>
        /// <param name="alerts">Output array of integers of length 'nmaxalerts': best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="report_progress">Progress callback invoked when a boundary is found or when flashing is complete.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_p_composition_progress_c(
            ref double t, ref double pmin, ref double pmax, ref int nz, ref int np, 
            ref double tolz, ref double tolp, ref int nmaxpoints, ref int nmaxboundaries, 
            [Out] double[,,] boundary_points, [Out] byte[,] i1_boundary_types, 
            [Out] int[] n_points, ref int n_boundaries, ref int n_evaluations, [Out] int[] alerts, 
            ProgressPhaseEnvelope report_progress, ref int stat
        );


        /// <summary>
        /// Returns a VLE phase envelope, including critical point between the specified bounds.
        /// </summary>
        /// <param name="tmin">Input double: minimum temperature (K).</param>
        /// <param name="tmax">Input double: maximum temperature (K).</param>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="nmax">Input integer: maximum output size of each phase envelope, limited to 2048.</param>
        /// <param name="bubble_curve">Output array of doubles with maximum size ('nmax') of (4, n_bubble): bubble curve points.</param>
        /// <param name="dew_curve">Output array of doubles with maximum size ('nmax') of (4, n_dew): dew curve points.</param>
        /// <param name="crit_pt">Output array of doubles of length 4: critical point.</param>
        /// <param name="n_bubble">Output integer: number of bubble curve points returned (len(bubble_curve)).</param>
        /// <param name="n_dew">Output integer: number of dew curve points returned (len(dew_curve)).</param>
        /// <param name="alerts">Output array of integers of length 'nmaxalerts': best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_vle_c(
            ref double tmin, ref double tmax, ref double pmin, ref double pmax, ref int nmax, 
            [Out] double[,] bubble_curve, [Out] double[,] dew_curve, [Out] double[] crit_pt, 
            ref int n_bubble, ref int n_dew, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Returns solid-vapor phase equilibrium data, including a triple point.
        /// </summary>
        /// <param name="pmin">Input double: minimum pressure (Pa).</param>
        /// <param name="pmax">Input double: maximum pressure (Pa).</param>
        /// <param name="nmax">Input integer: maximum output size of melting curve and sublimation curve, limited to 2048.</param>
        /// <param name="melting_curve">Output array of doubles with maximum size ('nmax') of (5, n_melting): melting curve points.</param>
        /// <param name="sublimation_curve">Output array of doubles with maximum size ('nmax') of (5, n_sublimation): sublimation curve points.</param>
        /// <param name="melting_solid">Output integer array of size ('nmax'): melting ids.</param>
        /// <param name="sublimation_solid">Output integer array of size ('nmax'): sublimation ids.</param>
        /// <param name="n_melting">Output integer: number of melting curve points returned (len(melting_curve)).</param>
        /// <param name="n_sublimation">Output integer: number of sublimation curve points returned (len(sublimation_curve)).</param>
        /// <param name="alerts">Output array of integers of length 'nmaxalerts': best matching unexpected alert criteria based on CSMGem standards.</param>
        /// <param name="stat">Output integer: return (or error) status code. If stat > 0, the error message can be retrieved by calling 'tf_get_status_message_c'.</param>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void tf_phase_env_sfe_c(
            ref double pmin, ref double pmax, ref int nmax, 
            [Out] double[,] melting_curve, [Out] double[,] sublimation_curve, 
            [Out] int[] melting_solid, [Out] int[] sublimation_solid, 
            ref int n_melting, ref int n_sublimation, [Out] int[] alerts, 
            ref int stat
        );


        /// <summary>
        /// Progress callback for curve and solubility calculations.
        /// </summary>
        /// <param name="event">Event code of the progress report.</param>
        /// <param name="current">Number of the current point.</param>
        /// <param name="total">Total number of points.</param>
        /// <param name="pressure">Pressure (Pa) of the current point.</param>
        /// <param name="temperature">Temperature (K) of the current point.</param>
        /// <param name="cancel">Set to nonzero to cancel the calculation.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ProgressCurve(
            ref int @event, ref int current, ref int total, 
            ref double pressure, ref double temperature, ref int cancel
        );


        /// <summary>
        /// Progress callback for phase envelope calculations.
        /// </summary>
        /// <param name="event">Event code of the progress report.</param>
        /// <param name="current">Current step.</param>
        /// <param name="total">Total number of steps.</param>
        /// <param name="boundary">Index of the current boundary.</param>
        /// <param name="boundaries">Number of boundaries found.</param>
        /// <param name="label">Label of the current boundary, 64 characters.</param>
        /// <param name="evaluations">Number of evaluations performed.</param>
        /// <param name="cancel">Set to nonzero to cancel the calculation.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ProgressPhaseEnvelope(
            ref int @event, ref int current, ref int total, ref int boundary, ref int boundaries, 
            [In, MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] label, 
            ref int evaluations, ref int cancel
        );


    }
}
