/*
 * Declares the managed view of a COM object's interface, extending IDrvFR47 with parameterless
 * operations plus the settable and read-only properties around them. No method takes an argument,
 * so whatever an operation works on has to be set on the same object beforehand. Any further
 * output can only come back through the int return or the properties. Every member has a DispId
 * and an InternalCall implementation, so the runtime forwards each call to the COM object and no
 * managed body ever runs. Money values cross the boundary as COM CURRENCY, text as BSTR and flags
 * as VARIANT_BOOL.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DrvFRLib
{
    /// <summary>
    /// ComImport with this Guid makes the runtime request the interface from the COM object by that
    /// IID, and TypeIdentifier lets another embedded copy with the same Guid count as the same
    /// type, so the Guid must not change. No InterfaceType is given, so the interface is treated as
    /// dual and calls bind by slot in declaration order after IDrvFR47's members. Reordering,
    /// inserting or removing members here would send calls to the wrong slots.
    /// </summary>
    [ComImport]
    [Guid("A9BFA98D-04ED-4B1E-A874-4C6C3A91930E")]
    [TypeIdentifier]
    public interface IDrvFR48 : IDrvFR47
    {
        /// <summary>
        /// PreserveSig is not set, so a failing HRESULT from the object surfaces as an exception,
        /// typically COMException, and the int seen here is the method's own return value rather
        /// than the HRESULT; the same holds for every method below.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Connect();

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CutCheck();

        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Disconnect();

        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetShortECRStatus();

        [DispId(42)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetFieldStruct();

        [DispId(60)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int OpenCheck();

        [DispId(66)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int PrintReportWithCleaning();

        [DispId(67)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int PrintReportWithoutCleaning();

        /// <summary>
        /// There is no text parameter, so any string this works on can only reach the object
        /// through state set before the call.
        /// </summary>
        [DispId(68)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int PrintString();

        [DispId(104)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SysAdminCancelCheck();

        /// <summary>
        /// Like the other methods, it has no parameters; the numeric table, row, field and value
        /// properties are the only settable state of matching types in this interface.
        /// </summary>
        [DispId(107)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int WriteTable();

        /// <summary>
        /// Getter and setter share one DispId, and the COM side tells them apart by invoke kind
        /// (property get versus property put), so both accessors must keep the property's number.
        /// [param: In] marks the value as input only, with nothing copied back after the put.
        /// </summary>
        [DispId(110)]
        int BaudRate
        {
            [DispId(110)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(110)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(113)]
        int CheckType
        {
            [DispId(113)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(113)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(114)]
        int ComNumber
        {
            [DispId(114)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(114)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(123)]
        int Department
        {
            [DispId(123)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(123)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(128)]
        int DocumentNumber
        {
            [DispId(128)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(128)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Get-only, so only the COM object changes this value, and reading it reports the object's
        /// state after earlier calls rather than anything a caller wrote.
        /// </summary>
        [DispId(137)]
        int ECRMode
        {
            [DispId(137)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(147)]
        int FieldNumber
        {
            [DispId(147)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(147)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Read-only like ECRMode; there is no setter, so a document number to send has to go
        /// through the settable DocumentNumber instead.
        /// </summary>
        [DispId(186)]
        int OpenDocumentNumber
        {
            [DispId(186)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(188)]
        int Password
        {
            [DispId(188)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(188)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Marshalled as CURRENCY, a 64-bit integer counting ten-thousandths, so 199.99m crosses as
        /// 1,999,900 and at most four decimal places survive. Values beyond about ±922 trillion
        /// cannot be represented, and the conversion fails instead of reaching the object.
        /// </summary>
        [DispId(192)]
        decimal Price
        {
            [DispId(192)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(192)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        /// <summary>
        /// A double, not CURRENCY, so it is not cut to four decimal places but carries binary
        /// floating-point error: 0.1 is not held exactly.
        /// </summary>
        [DispId(193)]
        double Quantity
        {
            [DispId(193)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(193)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Read-only, and it is separate from the int each method returns, so after a call both can
        /// be checked independently.
        /// </summary>
        [DispId(201)]
        int ResultCode
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(206)]
        int RowNumber
        {
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Passed as a BSTR. On a put, the marshaller allocates the copy for the call and frees it
        /// afterwards, and a null string arrives as a null BSTR rather than an empty one.
        /// </summary>
        [DispId(216)]
        string StringForPrinting
        {
            [DispId(216)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(216)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Summ1 to Summ4 use DispIds 218 to 221, while Summ5 onward start at 2057. The numbers
        /// come from the type library, not from the suffix, so a new SummN must take its DispId
        /// from the library.
        /// </summary>
        [DispId(218)]
        decimal Summ1
        {
            [DispId(218)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(218)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(219)]
        decimal Summ2
        {
            [DispId(219)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(219)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(220)]
        decimal Summ3
        {
            [DispId(220)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(220)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(221)]
        decimal Summ4
        {
            [DispId(221)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(221)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(223)]
        int TableNumber
        {
            [DispId(223)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(223)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(224)]
        int Tax1
        {
            [DispId(224)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(224)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// A bool on a COM interface marshals as VARIANT_BOOL, so true reaches the object as -1 and
        /// false as 0, not as 1 and 0.
        /// </summary>
        [DispId(242)]
        bool UseJournalRibbon
        {
            [DispId(242)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(242)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(243)]
        bool UseReceiptRibbon
        {
            [DispId(243)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(243)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(245)]
        int ValueOfFieldInteger
        {
            [DispId(245)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(245)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Its DispId of 613 lies far below those of the properties around it; slot order follows
        /// declaration, while the DispId only has to match the library.
        /// </summary>
        [DispId(613)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int WaitForPrinting();

        /// <summary>
        /// A plain int with no marshalling conversion; nothing in this interface fixes its unit or
        /// range.
        /// </summary>
        [DispId(644)]
        int WaitForPrintingDelay
        {
            [DispId(644)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(644)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Unlike the read-only state properties such as ResultCode, this one also has a setter, so
        /// a write goes to the object as a property put like any other.
        /// </summary>
        [DispId(1906)]
        bool Connected
        {
            [DispId(1906)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(1906)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Returned as a BSTR that the marshaller turns into a managed string and then frees, so
        /// the caller holds only the managed copy.
        /// </summary>
        [DispId(2021)]
        string ErrorDescription
        {
            [DispId(2021)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Begins the second range of sum DispIds: each is 2052 plus the suffix, so Summ5 is 2057,
        /// Summ9 is 2061 and Summ16 is 2068.
        /// </summary>
        [DispId(2057)]
        decimal Summ5
        {
            [DispId(2057)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2057)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        /// <summary>
        /// Same CURRENCY rules as Summ1: four decimal places, and values outside about ±922
        /// trillion fail conversion.
        /// </summary>
        [DispId(2058)]
        decimal Summ6
        {
            [DispId(2058)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2058)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2059)]
        decimal Summ7
        {
            [DispId(2059)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2059)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2060)]
        decimal Summ8
        {
            [DispId(2060)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2060)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2061)]
        decimal Summ9
        {
            [DispId(2061)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2061)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2062)]
        decimal Summ10
        {
            [DispId(2062)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2062)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2063)]
        decimal Summ11
        {
            [DispId(2063)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2063)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2064)]
        decimal Summ12
        {
            [DispId(2064)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2064)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2065)]
        decimal Summ13
        {
            [DispId(2065)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2065)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2066)]
        decimal Summ14
        {
            [DispId(2066)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2066)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2067)]
        decimal Summ15
        {
            [DispId(2067)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2067)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2068)]
        decimal Summ16
        {
            [DispId(2068)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2068)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        /// <summary>
        /// An int sent as is, with no scaling, unlike the CURRENCY-marshalled decimal properties.
        /// </summary>
        [DispId(2116)]
        int TaxType
        {
            [DispId(2116)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2116)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Methods with this prefix sit at DispIds 2125 and above, after the older operations near
        /// the top. Slot order still follows declaration, not DispId.
        /// </summary>
        [DispId(2125)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int FNOpenSession();

        [DispId(2160)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int FNCloseCheckEx();

        /// <summary>
        /// Takes no address argument, so the only string it can use is one already held by the
        /// object, such as CustomerEmail below.
        /// </summary>
        [DispId(2166)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int FNSendCustomerEmail();

        /// <summary>
        /// Marshalled as BSTR both ways, so the rules of StringForPrinting apply: null arrives as a
        /// null BSTR, and returned BSTRs are freed after copying.
        /// </summary>
        [DispId(2167)]
        string CustomerEmail
        {
            [DispId(2167)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(2167)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Declared before RoundingSumm even though its DispId is one higher. Sorting these two by
        /// DispId would swap their vtable slots and send calls to the wrong member.
        /// </summary>
        [DispId(2201)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int FNOperation();

        /// <summary>
        /// An int, unlike the decimal Summ properties, so no CURRENCY scaling applies and the
        /// object receives the integer unchanged.
        /// </summary>
        [DispId(2200)]
        int RoundingSumm
        {
            [DispId(2200)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2200)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// TaxValue1 to TaxValue6 take consecutive DispIds from 2203 to 2208, that is 2202 plus the
        /// suffix. They cross as CURRENCY, so each keeps at most four decimal places.
        /// </summary>
        [DispId(2203)]
        decimal TaxValue1
        {
            [DispId(2203)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2203)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2204)]
        decimal TaxValue2
        {
            [DispId(2204)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2204)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2205)]
        decimal TaxValue3
        {
            [DispId(2205)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2205)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2206)]
        decimal TaxValue4
        {
            [DispId(2206)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2206)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2207)]
        decimal TaxValue5
        {
            [DispId(2207)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2207)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        [DispId(2208)]
        decimal TaxValue6
        {
            [DispId(2208)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Currency)]
            get;
            [DispId(2208)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Currency)]
            set;
        }

        /// <summary>
        /// DispIds jump from 2208 to 2215 here. The gap stays as it is, since each number must
        /// match the library entry rather than follow the previous one.
        /// </summary>
        [DispId(2215)]
        bool TaxValueEnabled
        {
            [DispId(2215)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2215)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Marshalled as VARIANT_BOOL, like the other flags, so true reaches the object as -1.
        /// </summary>
        [DispId(2216)]
        bool Summ1Enabled
        {
            [DispId(2216)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2216)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// PaymentTypeSign and PaymentItemSign are adjacent ints with DispIds 2217 and 2218. They
        /// pass through without conversion, so any range check happens only on the COM side.
        /// </summary>
        [DispId(2217)]
        int PaymentTypeSign
        {
            [DispId(2217)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2217)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(2218)]
        int PaymentItemSign
        {
            [DispId(2218)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2218)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Get-only BSTR: the marshaller builds a managed string from the returned BSTR and frees
        /// the original, so a null BSTR from the object comes back as null.
        /// </summary>
        [DispId(2226)]
        string FiscalSignAsString
        {
            [DispId(2226)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
