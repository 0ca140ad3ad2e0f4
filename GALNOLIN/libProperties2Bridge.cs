/*
 * Adapts native-layout property-panel objects (tabs, tab groups, combo boxes, buttons, spin
 * buttons, edits and pickers) to managed view models. It also holds the low-level helpers those
 * objects rely on: checked memory moves, reference-counted string buffers, string-resource
 * loading, aligned allocation, shared-pointer setup and teardown, and exit-time registrations.
 * Every native object is read through raw pointer arithmetic at fixed byte offsets, so each offset
 * used here must match that type's layout. The string helpers share one rule: a string field holds
 * a character pointer, and its reference-counted header starts 16 bytes before it. The pi
 * initializers must run in order: the double-precision pi first, then its multiples, then the
 * float copies.
 */
using System;
using System.Runtime.InteropServices;
using System.Timers;

internal unsafe partial class Module1 {
    /// <summary>
    /// Validates like the CRT secure move: an empty source succeeds without touching either
    /// pointer; a null pointer gives 22, a too-small destination gives 34, each after setting errno
    /// and calling the invalid-parameter handler; otherwise it moves the bytes with overlap allowed
    /// and returns 0.
    /// </summary>
    internal static unsafe int memmove_s(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize) {
        if (_SourceSize == 0) {
            return 0;
        }
        if (_Destination == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize) {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    internal static void AtlThrowImpl(int hr) {
        // Only this HRESULT value is routed to the memory exception; every value, including this
        // one, then reaches the OLE exception call.
        if (hr == -2147024882) {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* AtlGetStringResourceImage(HINSTANCE__* hInstance, uint id) {
        // String resources are stored in blocks of 16 under resource type 6, so the block is id /
        // 16 + 1; for example id 37 gives 37 >> 4 = 2, block 3.
        HRSRC__* resource = FindResourceW(hInstance, (ushort)((id >> 4) + 1), (ushort)6);
        if (resource == null) {
            return null;
        }
        return _AtlGetStringResourceImage(hInstance, resource, id);
    }

    /// <summary>
    /// Fills a shared empty-string header with length 0, allocated length 0, reference count 2 and
    /// a zero character. Because the count is above 1, PrepareWrite's "1 - count" test is negative
    /// for any string using this header, so writes go through PrepareWrite2 and Fork instead of
    /// into this block.
    /// </summary>
    internal static unsafe ATL.CNilStringData* ConstructNilStringData(ATL.CNilStringData* p) {
        ((int*)p)[0] = 0;
        ((int*)p)[3] = 2;
        ((int*)p)[1] = 0;
        ((int*)p)[2] = 0;
        ((short*)p)[8] = (short)(0);
        ((short*)p)[9] = (short)(0);
        return p;
    }

    internal static unsafe int GetFormattedLength(char* pszFormat, sbyte* args) {
        // Passing a null buffer and a zero count makes the call measure the formatted output
        // instead of writing it.
        ulong options = *(ulong*)__local_stdio_printf_options() | (ulong)6;
        int result = __stdio_common_vswprintf(options, null, 0, pszFormat, null, args);
        // A negative result from the formatter collapses to -1, so callers only need to check for
        // -1.
        if (result >= 0) {
            return result;
        }
        return -1;
    }

    internal static unsafe void ConvertToBaseType(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength) {
        // A length of -1 means the source is null-terminated: the characters are counted and 1 is
        // added so the terminator is copied too. For example "abc" gives 3 + 1 = 4, and a null
        // source gives 1.
        if (nSrcLength == -1) {
            int length;
            if (pszSrc == null) {
                length = 0;
            }
            else {
                char* end = pszSrc;
                if (*((short*)pszSrc) != 0) {
                    do {
                        end++;
                    } while (*((short*)end) != 0);
                }
                length = (int)(end - pszSrc);
            }
            nSrcLength = length + 1;
        }
        // Results 0 and 80 return normally; 12 maps to the memory exception, 22 and 34 to
        // invalid-argument exceptions, and any other code to an invalid-argument exception.
        switch (wmemcpy_s(pszDest, (uint)(nDestLength), pszSrc, (uint)(nSrcLength))) {
            case 0:
            case 80: {
                return;
            }
            case 12:
            {
                AfxThrowMemoryException();
                AfxThrowInvalidArgException();
                AfxThrowInvalidArgException();
                return;
            }
            case 22:
            case 34:
            {
                AfxThrowInvalidArgException();
                AfxThrowInvalidArgException();
                return;
            }
            default:
            {
                AfxThrowInvalidArgException();
                return;
            }
        }
    }

    internal static unsafe void bsa() {
        // Registers the paired routine with _atexit_m so it runs when the module shuts down; each
        // of the similar one-line methods below does the same for its own routine.
        _atexit_m(&bsb);
    }

    internal static void bsd() {
    }

    internal static unsafe void bsg(ATL.CAtlStringMgr* p) {
    }

    internal static unsafe void bsm(std._Ref_count_base* p) {
    }

    internal static unsafe void DestroySharedCount(boost.detail.shared_count* p) {
        // The first word holds the counter; a zero value means nothing is shared, so nothing is
        // released.
        uint counter = (uint)(((int*)p)[0]);
        if (counter != 0) {
            ReleaseSharedCount(counter);
        }
    }

    internal static unsafe uint ColorToCOLORREF(Gdiplus.Color* p) {
        // Converts from the ARGB layout (blue in the low byte, then green, then red) to the
        // red-low layout and drops alpha. For example 0xFF112233 gives (0x22 | 0x33 << 8) << 8 |
        // 0x11 = 0x332211.
        uint argb = (uint)(((int*)p)[0]);
        return ((uint)((byte)(argb >> 8)) | ((uint)((byte)argb) << 8)) << 8 | (uint)((byte)(argb >> 16));
    }

    internal static unsafe void bte() {
        _atexit_m(&btf);
    }

    internal static unsafe void btg() {
        _atexit_m(&bth);
    }

    internal static unsafe void bti() {
        _atexit_m(&btj);
    }

    internal static unsafe void btk() {
        _atexit_m(&btl);
    }

    internal static unsafe void btm() {
        _atexit_m(&btn);
    }

    internal static unsafe void bto() {
        _atexit_m(&btp);
    }

    internal static unsafe void btq() {
        _atexit_m(&btr);
    }

    internal static unsafe void bts() {
        _atexit_m(&btt);
    }

    internal static unsafe void btu() {
        _atexit_m(&btv);
    }

    internal static unsafe void btw() {
        _atexit_m(&btx);
    }

    internal static unsafe void bty() {
        _atexit_m(&btz);
    }

    internal static unsafe void bua() {
        _atexit_m(&bub);
    }

    internal static unsafe void buc() {
        _atexit_m(&bud);
    }

    internal static unsafe void bue() {
        _atexit_m(&buf);
    }

    internal static unsafe void bug() {
        _atexit_m(&buh);
    }

    internal static unsafe void bui() {
        _atexit_m(&buj);
    }

    internal static void InitPiConstantE() {
        // Acos(-1) yields pi at full double precision; the next two initializers read PiValueE, so
        // this one must run first.
        PiValueE = Math.Acos(-1);
    }

    internal static void InitTwoPiConstantE() {
        TwoPiValueE = PiValueE * 2;
    }

    internal static void InitHalfPiConstantE() {
        HalfPiValueE = PiValueE * 0.5;
    }

    internal static void InitPiSingleE() {
        // Each float copy reads an already computed double, so these run after the double
        // initializers.
        PiSingleE = (float)PiValueE;
    }

    internal static void InitTwoPiSingleE() {
        TwoPiSingleE = (float)TwoPiValueE;
    }

    internal static void InitHalfPiSingleE() {
        HalfPiSingleE = (float)HalfPiValueE;
    }

    internal static unsafe void DestroyFontInfo(CFontInfo* p) {
        // The font info's string pointer sits at byte 24; its header is 16 bytes before the
        // characters, and that header is what gets released.
        ReleaseStringData(((int*)((byte*)p + 24))[0] - 16);
    }

    internal static unsafe void bvj() {
        _atexit_m(&bvk);
    }

    internal static unsafe void bvl() {
        _atexit_m(&bvm);
    }

    internal static unsafe void bvx() {
        _atexit_m(&bvy);
    }

    internal static unsafe void bvz() {
        _atexit_m(&bwa);
    }

    internal static unsafe void DestroySharedPtr(boost.shared_ptr* p) {
        // The counter is the second word (offset 4) of the shared pointer; a zero counter means
        // the pointer is empty and nothing is released.
        uint counter = (uint)(((int*)((byte*)p + 4))[0]);
        if (counter != 0) {
            ReleaseSharedCount(counter);
        }
    }

    internal static unsafe void DestroySharedPtr(std.FontInfoSharedPtr* p) {
        uint counter = (uint)(((int*)((byte*)p + 4))[0]);
        if (counter != 0) {
            ReleaseSharedCount(counter);
        }
    }

    internal static unsafe void DestroySharedPtr(std.PropertySharedPtr* p) {
        uint counter = (uint)(((int*)((byte*)p + 4))[0]);
        if (counter != 0) {
            ReleaseSharedCount(counter);
        }
    }

    internal static unsafe void DestroyCharBuffer(msclr.interop.details.char_buffer* p) {
        // Frees the buffer whose pointer is stored in the first word.
        DeleteArray(((int*)p)[0]);
    }

    internal static unsafe void bxc(std.ch* p) {
        bxp(p);
    }

    internal static unsafe void bxd(boost.ci* p) {
        delete(((int*)p)[0], 4u);
    }

    internal static unsafe void bxe(boost.cj* p) {
        delete(((int*)p)[0], 4u);
    }

    internal static unsafe void bxf(std.ck* p) {
        bxq(p);
    }

    internal static unsafe void bxg(platform.data_types.an* p) {
    }

    internal static unsafe void DestroyString(ATL.bu* p) {
        // Releases the string's header, which lies 16 bytes before the stored character pointer;
        // the other DestroyString overloads follow the same rule.
        ReleaseStringData(((int*)p)[0] - 16);
    }

    internal static unsafe void DestroyString(ATL.bj* p) {
        ReleaseStringData(((int*)p)[0] - 16);
    }

    internal static unsafe char* GetString(ATL.CStringW* p) {
        // Returns the stored character pointer directly, with no copy, so it stays valid only
        // while this string keeps its buffer.
        return (char*)(((int*)p)[0]);
    }

    internal static unsafe void bxo(std.dc* p) {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool _Buy(std.ck* p, uint _Newcapacity) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        ((int*)p)[2] = 0;
        // All three pointers (first, last, end) are zeroed first, so on a zero capacity the vector
        // is left empty and false is returned.
        if (_Newcapacity == 0) {
            return false;
        }
        // 1073741823 is the largest element count whose size in 4-byte ints still fits in a uint
        // (1073741823 * 4 = 4294967292); larger counts go to _Xlength.
        if (_Newcapacity > 1073741823) {
            _Xlength();
        }
        // On success first and last both point at the new storage, so the vector is empty, and end
        // marks the capacity; for example capacity 10 puts end 40 bytes past first.
        int* storage = AllocateIntBuffer((std.df*)p, _Newcapacity);
        ((int*)p)[0] = (int)(storage);
        ((int*)p)[1] = (int)(storage);
        ((int*)p)[2] = (int)(storage + _Newcapacity);
        return true;
    }

    internal static unsafe void bxt(std.de._Bxty* p) {
    }

    internal static unsafe uint max_size(std.ba* p) {
        return 2147483647;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckImplicitLoad(ATL.bu* p, void* pv) {
        bool result = false;
        // A non-null value with its upper 16 bits clear is treated as a resource id rather than a
        // string pointer; for example 0x65 becomes id 101.
        if ((pv != null) && ((nint)pv & -65536) == 0) {
            uint resourceId = (ushort)(nint)pv;
            HINSTANCE__* module = AtlFindStringResourceInstance(resourceId, 0);
            if (module != null) {
                LoadString(p, module, resourceId);
            }
            // Returns true whenever the value was a resource id, even if no module held the string
            // and nothing was loaded.
            result = true;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckImplicitLoad(ATL.bj* p, void* pv) {
        bool result = false;
        if ((pv != null) && ((nint)pv & -65536) == 0) {
            uint resourceId = (ushort)(nint)pv;
            HINSTANCE__* module = AtlFindStringResourceInstance(resourceId, 0);
            if (module != null) {
                LoadString(p, module, resourceId);
            }
            result = true;
        }
        return result;
    }

    internal static unsafe void DestroyString(ATL.CStringA* p) {
        ReleaseStringData(((int*)p)[0] - 16);
    }

    internal static unsafe char* PrepareWrite(ATL.CStringW* p, int nLength) {
        if (nLength < 0) {
            // A negative length raises the invalid-argument HRESULT through AtlThrowImpl.
            AtlThrowImpl(-2147024809);
        }
        ATL.CStringData* data = (ATL.CStringData*)(((int*)p)[0] - 16);
        // The OR of the two differences is negative if either one is: if the buffer is shared
        // (count above 1) or too small. For example count 1, allocated 10 and length 12 give 0 |
        // -2, so PrepareWrite2 runs.
        if ((1 - ((int*)data)[3] | ((int*)data)[2] - nLength) < 0) {
            PrepareWrite2(p, nLength);
        }
        // The pointer is read again because PrepareWrite2 may have moved the buffer.
        return (char*)(((int*)p)[0]);
    }

    internal static unsafe void DestroyString(ATL.CStringW* p) {
        ReleaseStringData(((int*)p)[0] - 16);
    }

    internal static unsafe int* AllocateIntBuffer(std.df* p, uint _Count) {
        // Converts the element count to bytes; counts whose size would overflow are forced to
        // uint.MaxValue so the allocation fails instead of coming back too small.
        uint bytes = _Count << 2;
        if (1073741823 < _Count) {
            bytes = uint.MaxValue;
        }
        else if (bytes < 4096) {
            if (bytes == 0) {
                return null;
            }
            return (int*)@new(bytes);
        }
        return (int*)_Allocate_manually_vector_aligned(bytes);
    }

    internal static unsafe void PrepareWrite2(ATL.CStringW* p, int nLength) {
        int newLength;
        int newSize;
        ATL.CStringData* data = (ATL.CStringData*)(((int*)p)[0] - 16);
        int currentLength = ((int*)data)[1];
        // The target length is never below the current length, so characters already in the string
        // stay within the buffer.
        if (currentLength <= nLength) {
            newLength = nLength;
        }
        else {
            newLength = currentLength;
        }
        nLength = newLength;
        // A shared buffer is forked into a private copy instead of being resized in place.
        if (((int*)data)[3] > 1) {
            Fork(p, nLength);
        }
        else {
            int allocLength = ((int*)data)[2];
            if (allocLength < nLength) {
                int size = allocLength;
                // Buffers above 2^30 characters grow by a fixed 2^20, and smaller ones grow by
                // half; the result is then raised to the needed length if still short. For example
                // allocated 20 and needed 25 gives 30, while needed 40 gives 40.
                if (size > 1073741824) {
                    size = size + 1048576;
                }
                else {
                    size = (size / 2) + (size);
                }
                if (size >= nLength) {
                    newSize = size;
                }
                else {
                    newSize = nLength;
                }
                size = newSize;
                Reallocate(p, size);
            }
        }
    }

    internal static void byp() {
        // Raises the same memory HRESULT that AtlThrowImpl maps to the memory exception.
        AtlThrowImpl(-2147024882);
    }

    internal static void byt() {
        AtlThrowImpl(-2147024882);
    }

    internal static unsafe sbyte* PrepareWrite(ATL.CStringA* p, int nLength) {
        if (nLength < 0) {
            AtlThrowImpl(-2147024809);
        }
        ATL.CStringData* data = (ATL.CStringData*)(((int*)p)[0] - 16);
        // Same shared-or-too-small test as the wide-string overload, applied to the narrow
        // string's header.
        if ((1 - ((int*)data)[3] | ((int*)data)[2] - nLength) < 0) {
            PrepareWrite2(p, nLength);
        }
        return (sbyte*)(((int*)p)[0]);
    }

    internal static unsafe void PrepareWrite2(ATL.CStringA* p, int nLength) {
        int newLength;
        int newSize;
        // Same growth rule as the wide-string PrepareWrite2: keep the current length, fork when
        // shared, otherwise grow by half or by 2^20 above 2^30.
        ATL.CStringData* data = (ATL.CStringData*)(((int*)p)[0] - 16);
        int currentLength = ((int*)data)[1];
        if (currentLength <= nLength) {
            newLength = nLength;
        }
        else {
            newLength = currentLength;
        }
        nLength = newLength;
        if (((int*)data)[3] > 1) {
            Fork(p, nLength);
        }
        else {
            int allocLength = ((int*)data)[2];
            if (allocLength < nLength) {
                int size = allocLength;
                if (size > 1073741824) {
                    size = size + 1048576;
                }
                else {
                    size = (size / 2) + (size);
                }
                if (size >= nLength) {
                    newSize = size;
                }
                else {
                    newSize = nLength;
                }
                size = newSize;
                Reallocate(p, size);
            }
        }
    }

    internal static unsafe std.PropertySharedPtr* ConstructSharedPtr(std.PropertySharedPtr* p, CLongProp* _Px) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        // Both words are zeroed before _Setp so the shared pointer is in a defined empty state
        // while it takes ownership of _Px; each ConstructSharedPtr overload follows this pattern.
        _Setp(p, _Px, default(std.at));
        return p;
    }

    internal static unsafe std.PropertySharedPtr* ConstructSharedPtr(std.PropertySharedPtr* p, CFontInfoProp* _Px) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        _Setp(p, _Px, default(std.at));
        return p;
    }

    internal static unsafe std.FontInfoSharedPtr* ConstructSharedPtr(std.FontInfoSharedPtr* p, CFontInfo* _Px) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        _Setp(p, _Px, default(std.at));
        return p;
    }

    internal static unsafe std.PropertySharedPtr* ConstructSharedPtr(std.PropertySharedPtr* p, CBrushProperties* _Px) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        _Setp(p, _Px, default(std.at));
        return p;
    }

    internal static unsafe std.PropertySharedPtr* ConstructSharedPtr(std.PropertySharedPtr* p, CDashStyleProp* _Px) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        _Setp(p, _Px, default(std.at));
        return p;
    }

    internal static unsafe std.PropertySharedPtr* ConstructSharedPtr(std.PropertySharedPtr* p, CLineCapProp* _Px) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        _Setp(p, _Px, default(std.at));
        return p;
    }

    internal static unsafe std.PropertySharedPtr* ConstructSharedPtr(std.PropertySharedPtr* p, CColorProp* _Px) {
        ((int*)p)[0] = 0;
        ((int*)p)[1] = 0;
        _Setp(p, _Px, default(std.at));
        return p;
    }

    internal static unsafe void* _Allocate_manually_vector_aligned(uint _Bytes) {
        // Over-allocates by 35 bytes: up to 31 to reach a 32-byte boundary plus 4 to store the raw
        // block address. If the addition wraps around, the size is forced to uint.MaxValue.
        uint size = _Bytes + 35;
        if (size <= _Bytes) {
            size = uint.MaxValue;
        }
        uint block = (uint)@new(size);
        if (block == 0) {
            _invalid_parameter_noinfo_noreturn();
            return null;
        }
        // Rounds up to a 32-byte boundary and stores the raw block just below it for a later free.
        // For example block 0x1004 gives 0x1027 & ~31 = 0x1020, with the raw address stored at
        // 0x101C.
        var aligned = ((void*)((block + 35) & 4294967264u));
        ((int*)aligned)[-1] = (int)(block);
        return aligned;
    }

    internal static unsafe void* DeleteFontInfo(CFontInfo* p, uint flags) {
        ReleaseStringData(((int*)((byte*)p + 24))[0] - 16);
        // Bit 0 of flags decides whether the 112-byte object is freed; the string is released
        // either way and the pointer is returned.
        if ((flags & 1) != 0) {
            delete(p, 112u);
        }
        return p;
    }

    internal static unsafe void cav(std.dm* p) {
        // The font info pointer is held at byte 12; when it is non-null its string is released and
        // the object is freed, the same as DeleteFontInfo with the free bit set.
        var fontInfo = ((CFontInfo*)(((int*)((byte*)p + 12))[0]));
        if (fontInfo != null) {
            ReleaseStringData(((int*)((byte*)fontInfo + 24))[0] - 16);
            delete(fontInfo, 112u);
        }
    }

    internal static unsafe void cbb(std.dm* p) {
    }

    internal static unsafe void cbd(std.dn* p) {
    }

    internal static unsafe void cbf(std.dp* p) {
    }

    internal static unsafe void cbv(std.dq* p) {
    }

    internal static unsafe void cbx(std.dr* p) {
    }

    internal static unsafe void cbz(std.ds* p) {
    }

    internal static unsafe void ccb(std.dt* p) {
    }

    internal static unsafe void* ccd(boost.detail.du* p) {
        return null;
    }

    internal static unsafe void* cce(boost.detail.du* p, type_info* type) {
        return null;
    }

    internal static unsafe void* ccf(boost.detail.du* p, type_info* type) {
        return null;
    }

    /// <summary>
    /// Performs the same checks, result codes and overlapping move as memmove_s.
    /// </summary>
    internal static unsafe int MoveMemoryChecked(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize) {
        if (_SourceSize == 0) {
            return 0;
        }
        if (_Destination == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize) {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    internal static unsafe void ccn() {
        _atexit_m(&cco);
    }

    internal static unsafe void ccp() {
        _atexit_m(&ccq);
    }

    internal static unsafe void ccr() {
        _atexit_m(&ccs);
    }

    internal static unsafe void cct() {
        _atexit_m(&ccu);
    }

    internal static unsafe void ccv() {
        _atexit_m(&ccw);
    }

    internal static unsafe void ccx() {
        _atexit_m(&ccy);
    }

    internal static unsafe void ccz() {
        _atexit_m(&cda);
    }

    internal static unsafe void cdb() {
        _atexit_m(&cdc);
    }

    internal static unsafe void cdd() {
        _atexit_m(&cde);
    }

    internal static unsafe void cdf() {
        _atexit_m(&cdg);
    }

    internal static unsafe void cdh() {
        _atexit_m(&cdi);
    }

    internal static unsafe void cdj() {
        _atexit_m(&cdk);
    }

    internal static unsafe void cdl() {
        _atexit_m(&cdm);
    }

    internal static unsafe void cdn() {
        _atexit_m(&cdo);
    }

    internal static unsafe void cdp() {
        _atexit_m(&cdq);
    }

    internal static unsafe void cdr() {
        _atexit_m(&cds);
    }

    internal static void InitPiConstantF() {
        // Computes pi for the F set of constants; as with the E set, the other F initializers read
        // this value and must run after it.
        PiValueF = Math.Acos(-1);
    }

    internal static void InitTwoPiConstantF() {
        TwoPiValueF = PiValueF * 2;
    }

    internal static void InitHalfPiConstantF() {
        HalfPiValueF = PiValueF * 0.5;
    }

    internal static void InitPiSingleF() {
        PiSingleF = (float)PiValueF;
    }

    internal static void InitTwoPiSingleF() {
        TwoPiSingleF = (float)TwoPiValueF;
    }

    internal static void InitHalfPiSingleF() {
        HalfPiSingleF = (float)HalfPiValueF;
    }

    internal static unsafe void ceb() {
        _atexit_m(&cec);
    }

    internal static unsafe void ced() {
        _atexit_m(&cee);
    }

    internal static unsafe void cex() {
        _atexit_m(&cey);
    }

    internal static unsafe void cez() {
        _atexit_m(&cfa);
    }

    internal static unsafe void TabSetSelected(CProperties2Tab* p, ATL.bj* csSelected) {
        // Only the string data referenced by csSelected is released; the tab itself is not
        // changed.
        ReleaseStringData(((int*)csSelected)[0] - 16);
    }

    internal static unsafe void TabGroupSetTitle(CProperties2TabGroup* p, ATL.bj* csTitle) {
    }

    internal static unsafe CWnd* cfg(CProperties2TabGroup* p) {
        return null;
    }

    internal static unsafe void TabAddGroup(CProperties2Tab* p, std.TabGroupItem* pItem) {
        // The tab's group vector lives at byte 20.
        VectorPushBack((std.TabGroupVector*)((byte*)p + 20), pItem);
    }

    internal static unsafe void TabGetGroups(CProperties2Tab* p, ATL.TabGroupArray* groups) {
        // Walks the vector's begin and end pointers (bytes 20 and 24) in 8-byte steps and adds
        // each item; an empty vector adds nothing.
        var item = (std.TabGroupItem*)((int*)((byte*)p + 20))[0];
        var end = (std.TabGroupItem*)((int*)((byte*)p + 20))[1];
        if (item != end) {
            do {
                AtlArrayAdd(groups, item);
                item = (std.TabGroupItem*)((byte*)item + 8);
            } while (item != end);
        }
    }

    internal static unsafe void TabSetSaveToolSettingsVisible(CProperties2Tab* p, [MarshalAs(UnmanagedType.U1)] bool bIsVisible) {
        // The tab's view-model root sits at byte 32; the save-tool-settings methods below all
        // reach the view model through it.
        GetTabViewModel((TabViewModelRoot*)((byte*)p + 32)).SetSaveToolSettingsVisible(bIsVisible);
    }

    internal static unsafe void TabSetSaveToolSettingsEnabled(CProperties2Tab* p, [MarshalAs(UnmanagedType.U1)] bool bIsEnabled, PROPERTYID propChanged, [MarshalAs(UnmanagedType.U1)] bool bUpdateView) {
        // Only bIsEnabled is forwarded; propChanged and bUpdateView do not affect the result.
        GetTabViewModel((TabViewModelRoot*)((byte*)p + 32)).SetSaveToolSettingsEnabled(bIsEnabled);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TabIsSaveToolSettingsVisible(CProperties2Tab* p) {
        return GetTabViewModel((TabViewModelRoot*)((byte*)p + 32)).IsSaveToolSettingsVisible();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TabIsSaveToolSettingsEnabled(CProperties2Tab* p) {
        return GetTabViewModel((TabViewModelRoot*)((byte*)p + 32)).IsSaveToolSettingsEnabled();
    }

    internal static unsafe CWnd* TabGetView(CProperties2Tab* p) {
        // The view pointer is stored at byte 16 and read and written directly, without ownership
        // changes.
        return ((CWnd**)((byte*)p + 16))[0];
    }

    internal static unsafe void TabSetView(CProperties2Tab* p, CWnd* pView) {
        ((CWnd**)((byte*)p + 16))[0] = pView;
    }

    internal static unsafe void ItemButtonFreeToggle(CProperties2ItemButton* p) {
        // The toggle view-model root sits 8 bytes before the button pointer, so p must point into
        // a larger enclosing object.
        FreeToggleViewModelRoot((ToggleViewModelRoot*)((byte*)p - 8));
    }

    internal static unsafe void ItemButtonSetCheck(CProperties2ItemButton* p, int nCheck) {
        // Only 1 counts as checked; any other value, including 2, clears the check.
        GetToggleViewModel((ToggleViewModelRoot*)((byte*)p - 8)).IsChecked = nCheck == 1;
    }

    internal static unsafe int ItemButtonGetCheck(CProperties2ItemButton* p) {
        bool isChecked = GetToggleViewModel((ToggleViewModelRoot*)((byte*)p - 8)).IsChecked;
        int result;
        // Returns only 0 or 1, so a value of 2 passed to ItemButtonSetCheck reads back as 0.
        if (!(isChecked)) {
            result = 0;
        }
        else {
            result = 1;
        }
        return result;
    }

    internal static unsafe int ItemButtonShowWindow(CProperties2ItemButton* p, int nCmdShow) {
        bool isVisible;
        // Only command values 1 and 5 show the control; every other value, including 0, hides it.
        // The result is always 1, and the other ShowWindow methods map their commands the same
        // way.
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        GetToggleViewModel((ToggleViewModelRoot*)((byte*)p - 8)).Show(isVisible);
        return 1;
    }

    internal static unsafe int ScaleFitOptionShowWindow(CProperties2ImgFillScaleFitOption* p, int nCmdShow) {
        bool isVisible;
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        GetImageFillPickerViewModel((ImageFillPickerViewModelRoot*)((byte*)p - 8)).ShowScaleFitOptions(isVisible);
        return 1;
    }

    internal static unsafe void ScaleFitOptionSetScaleToFit(CProperties2ImgFillScaleFitOption* p, [MarshalAs(UnmanagedType.U1)] bool bScaleToFit) {
        var picker = (ImageFillPickerViewModelRoot*)((byte*)p + 8);
        GetImageFillPickerViewModel(picker).ScaleImageToFit = bScaleToFit;
        // The two flags are always set to opposite values, so exactly one of scale-to-fit and
        // keep-size is on.
        GetImageFillPickerViewModel(picker).KeepImageSize = !bScaleToFit;
    }

    internal static unsafe void ComboBoxResetContent(CProperties2ComboBox* p) {
        // The combo-box view-model root sits at byte 4; every combo-box method reaches the view
        // model through it.
        GetComboBoxViewModel((ComboBoxViewModelRoot*)((byte*)p + 4)).ResetContent();
    }

    internal static unsafe int ComboBoxAddString(CProperties2ComboBox* p, char* lpszString) {
        GetComboBoxViewModel((ComboBoxViewModelRoot*)((byte*)p + 4)).AddString(new string(lpszString));
        // Always returns 0 whatever position the string was added at.
        return 0;
    }

    internal static unsafe int ComboBoxGetCurSel(CProperties2ComboBox* p) {
        int result = -1;
        var comboBox = (ComboBoxViewModelRoot*)((byte*)p + 4);
        // Without a bound target the selection is reported as -1 instead of querying the view
        // model.
        if (GetComboBoxTarget(comboBox) != null) {
            result = GetComboBoxViewModel(comboBox).GetCurrentSelection();
        }
        return result;
    }

    internal static unsafe int ComboBoxSetCurSel(CProperties2ComboBox* p, int nSelect) {
        var comboBox = (ComboBoxViewModelRoot*)((byte*)p + 4);
        if (GetComboBoxTarget(comboBox) != null) {
            GetComboBoxViewModel(comboBox).SetCurrentSelection(nSelect);
        }
        // Returns nSelect unchanged whether or not a target was bound.
        return nSelect;
    }

    internal static unsafe int ComboBoxGetCount(CProperties2ComboBox* p) {
        return GetComboBoxViewModel((ComboBoxViewModelRoot*)((byte*)p + 4)).GetCount();
    }

    internal static unsafe int ComboBoxSelectString(CProperties2ComboBox* p, int nStartAfter, char* lpszString) {
        // nStartAfter is not used; the search is delegated entirely to the view model.
        return GetComboBoxViewModel((ComboBoxViewModelRoot*)((byte*)p + 4)).SelectString(new string(lpszString));
    }

    internal static unsafe int ComboBoxFindStringExact(CProperties2ComboBox* p, int nIndexStart, char* lpszFind) {
        // nIndexStart is not used; IndexOf searches the whole list and gives -1 when no exact
        // match exists.
        return GetComboBoxViewModel((ComboBoxViewModelRoot*)((byte*)p + 4)).Values.IndexOf(new string(lpszFind));
    }

    internal static unsafe int ComboBoxShowWindow(CProperties2ComboBox* p, int nCmdShow) {
        bool isVisible;
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        GetComboBoxViewModel((ComboBoxViewModelRoot*)((byte*)p + 4)).Show(isVisible);
        return 1;
    }

    internal static unsafe int ComboBoxEnableWindow(CProperties2ComboBox* p, int bEnable) {
        var comboBox = (ComboBoxViewModelRoot*)((byte*)p + 4);
        if (GetComboBoxTarget(comboBox) != null) {
            // Any non-zero bEnable enables the control; the argument is returned unchanged either
            // way.
            GetComboBoxViewModel(comboBox).IsEnabled = bEnable != 0;
        }
        return bEnable;
    }

    internal static unsafe void ComboBoxSetNewItem(CProperties2ComboBox* p, char* lpszString) {
        GetComboBoxViewModel((ComboBoxViewModelRoot*)((byte*)p + 4)).SetNewItem(new string(lpszString));
    }

    internal static unsafe ulong chg(CProperties2TabGroup* p) {
        return (ulong)((long*)((byte*)p + 8))[0];
    }

    internal static unsafe ulong chi(CProperties2TabGroup* p) {
        return (ulong)((long*)((byte*)p + 16))[0];
    }

    internal static unsafe void TabGroupGetElements(CProperties2TabGroup* p, ATL.TabGroupElementArray* elements) {
        // Same walk as TabGetGroups, over the element vector at bytes 24 and 28 with an 8-byte
        // stride.
        var element = (std.TabGroupElementItem*)((int*)((byte*)p + 24))[0];
        var end = (std.TabGroupElementItem*)((int*)((byte*)p + 24))[1];
        if (element != end) {
            do {
                AtlArrayAdd(elements, element);
                element = (std.TabGroupElementItem*)((byte*)element + 8);
            } while (element != end);
        }
    }

    internal static unsafe libProperties2.PROPTABGROUP TabGroupGetKind(CProperties2TabGroup* p) {
        // The group kind is the int stored at byte 4.
        return (libProperties2.PROPTABGROUP)(((int*)((byte*)p + 4))[0]);
    }

    internal static unsafe float GraphSpinButtonGetNumber(CProperties2GraphSpinButton* p) {
        // The spin-button view-model root sits at byte 8; the number is read and written as a
        // float with no range check here.
        return GetGraphSpinButtonViewModel((GraphSpinButtonViewModelRoot*)((byte*)p + 8)).Number;
    }

    internal static unsafe void GraphSpinButtonSetNumber(CProperties2GraphSpinButton* p, float fValue) {
        GetGraphSpinButtonViewModel((GraphSpinButtonViewModelRoot*)((byte*)p + 8)).Number = fValue;
    }

    internal static unsafe int GraphSpinButtonShowWindow(CProperties2GraphSpinButton* p, int nCmdShow) {
        bool isVisible;
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        GetGraphSpinButtonViewModel((GraphSpinButtonViewModelRoot*)((byte*)p + 8)).Show(isVisible);
        return 1;
    }

    internal static unsafe int CustomEditShowWindow(CProperties2CustomEdit* p, int nCmdShow) {
        bool isVisible;
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        GetCustomEditViewModel((CustomEditViewModelRoot*)((byte*)p + 4)).Show(isVisible);
        return 1;
    }

    internal static unsafe void CustomEditSetWindowText(CProperties2CustomEdit* p, char* lpszString) {
        // The null-terminated text is copied into a new managed string before being assigned.
        GetCustomEditViewModel((CustomEditViewModelRoot*)((byte*)p + 4)).Text = new string(lpszString);
    }

    internal static unsafe ulong cid(CProperties2TabGroupElement* p) {
        return (ulong)((long*)((byte*)p + 16))[0];
    }

    internal static unsafe ulong cig(CProperties2TabGroupElement* p) {
        return (ulong)((long*)((byte*)p + 8))[0];
    }

    internal static unsafe int TransparencyDraggerShowWindow(CProperties2TabTransparencyDragger* p, int nCmdShow) {
        bool isVisible;
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        // The dragger's view-model root sits at byte 4; the thickness-selector and
        // paragraph-button methods below use the same offset.
        GetTransparencyDraggerViewModel((TransparencyDraggerViewModelRoot*)((byte*)p + 4)).Show(isVisible);
        return 1;
    }

    internal static unsafe int ThicknessSelectorShowWindow(CProperties2TabThicknessSelector* p, int nCmdShow) {
        bool isVisible;
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        GetThicknessSelectorViewModel((ThicknessSelectorViewModelRoot*)((byte*)p + 4)).Show(isVisible);
        return 1;
    }

    internal static unsafe int ParagraphButtonsShowWindow(CProperties2ParagraphButtons* p, int nCmdShow) {
        bool isVisible;
        switch (nCmdShow) {
            case 1:
            case 5:
            {
                isVisible = true;
                break;
            }
            default: {
                isVisible = false;
                break;
            }
        }
        GetParagraphButtonsViewModel((ParagraphButtonsViewModelRoot*)((byte*)p + 4)).Show(isVisible);
        return 1;
    }
}
