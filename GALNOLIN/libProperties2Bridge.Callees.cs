/*
 * Turns the 4-byte gcroot slots of the native properties controls back into their managed view
 * models, by reading each slot as a GCHandle value and taking that handle's target. Tab groups and
 * their elements are 8-byte items, appended either to a std::vector (first, last and end pointers)
 * or to a CAtlArray (data, count, capacity and grow-by fields), each field read as a 32-bit int.
 * The element-array add forwards to the group-array add.
 */
using System;
using System.Runtime.InteropServices;

// What the properties tab bridge calls: the view model fetches (a gcroot's GCHandle in the control's 4-byte slot),
// the vector and array adds. The resource loading, CRT formatting and shared_ptr code that no bridge function
// runs, and the exit handlers of statics, are declared only.
internal unsafe partial class Module1 {
    internal static float HalfPiSingleE;
    internal static float TwoPiSingleE;
    internal static float PiSingleE;
    internal static double HalfPiValueE;
    internal static double TwoPiValueE;
    internal static double PiValueE;
    internal static float HalfPiSingleF;
    internal static float TwoPiSingleF;
    internal static float PiSingleF;
    internal static double HalfPiValueF;
    internal static double TwoPiValueF;
    internal static double PiValueF;

    /// <summary>
    /// Each getter reads the slot's first 4 bytes as the handle's value, rebuilds the GCHandle with
    /// FromIntPtr and casts its Target. A slot holding zero makes FromIntPtr throw
    /// InvalidOperationException, and a target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    internal static unsafe libProperties2.ElementViewModelBase GetParagraphButtonsViewModel(ParagraphButtonsViewModelRoot* p) {
        return (libProperties2.ElementViewModelBase)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    /// <summary>
    /// Typed as the base class, so a caller of this and its two neighbours reaches only Show and
    /// IsVisible; any subclass held in the slot passes the cast.
    /// </summary>
    internal static unsafe libProperties2.ElementViewModelBase GetThicknessSelectorViewModel(ThicknessSelectorViewModelRoot* p) {
        return (libProperties2.ElementViewModelBase)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    internal static unsafe libProperties2.ElementViewModelBase GetTransparencyDraggerViewModel(TransparencyDraggerViewModelRoot* p) {
        return (libProperties2.ElementViewModelBase)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    internal static unsafe libProperties2.CustomEditViewModel GetCustomEditViewModel(CustomEditViewModelRoot* p) {
        return (libProperties2.CustomEditViewModel)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    internal static unsafe libProperties2.GraphSpinButtonViewModel GetGraphSpinButtonViewModel(GraphSpinButtonViewModelRoot* p) {
        return (libProperties2.GraphSpinButtonViewModel)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    internal static unsafe libProperties2.ComboBoxViewModel GetComboBoxViewModel(ComboBoxViewModelRoot* p) {
        return (libProperties2.ComboBoxViewModel)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    /// <summary>
    /// Returns the target uncast, so a caller can test what the combo box slot holds without the
    /// InvalidCastException that GetComboBoxViewModel would raise on a mismatch.
    /// </summary>
    internal static unsafe object GetComboBoxTarget(ComboBoxViewModelRoot* p) {
        return GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    internal static unsafe libProperties2.PropertiesTabViewModel GetTabViewModel(TabViewModelRoot* p) {
        return (libProperties2.PropertiesTabViewModel)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    internal static unsafe libProperties2.ImageFillPickerViewModel GetImageFillPickerViewModel(ImageFillPickerViewModelRoot* p) {
        return (libProperties2.ImageFillPickerViewModel)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    internal static unsafe libProperties2.ToggleViewModel GetToggleViewModel(ToggleViewModelRoot* p) {
        return (libProperties2.ToggleViewModel)GCHandle.FromIntPtr(new IntPtr(*(int*)p)).Target;
    }

    // ~gcroot: frees the handle.
    internal static unsafe void FreeToggleViewModelRoot(ToggleViewModelRoot* p) {
        // The slot is reinterpreted as a HandleSlot because both are one 4-byte handle. Once the
        // handle is freed, the slot must not be passed to GetToggleViewModel again.
        FreeGCHandle((HandleSlot*)p);
    }

    // vector::push_back of an 8-byte item; grows by half its capacity.
    internal static unsafe void VectorPushBack(std.TabGroupVector* p, std.TabGroupItem* pItem) {
        // The item is copied out before any reallocation, so pushing an element taken from this
        // same vector still works after its old buffer is released.
        long item = *(long*)pItem;
        // The vector is three 32-bit pointers: first at [0], last at [1], end at [2]. When last
        // equals end, no room is left.
        long* last = (long*)(((int*)p)[1]);
        if (last == (long*)(((int*)p)[2])) {
            long* first = (long*)(((int*)p)[0]);
            // Subtracting long pointers gives a count of 8-byte items, not bytes.
            uint size = (uint)(last - first);
            // Growth by half: size 4 gives 6. Size 1 gives 1, which the check raises to 2. An
            // empty vector gets 1.
            uint capacity = size + size / 2;
            if (capacity <= size) {
                capacity = size + 1;
            }
            long* storage = (long*)@new(capacity * 8);
            if (first != null) {
                memmove(storage, first, size * 8);
                delete(first, size * 8);
            }
            ((int*)p)[0] = (int)storage;
            ((int*)p)[2] = (int)(storage + capacity);
            // last is recomputed inside the new buffer, since the old one has been released.
            last = storage + size;
        }
        *last = item;
        ((int*)p)[1] = (int)(last + 1);
    }

    // CAtlArray::Add of an 8-byte item: the buffer grows by the grow-by count, or else by half its capacity.
    internal static unsafe uint AtlArrayAdd(ATL.TabGroupArray* p, std.TabGroupItem* element) {
        long item = *(long*)element;
        // The CAtlArray fields, read as 32-bit values: data at [0], count at [1], capacity at [2],
        // grow-by at [3].
        uint count = ((uint*)p)[1];
        uint capacity = ((uint*)p)[2];
        if (count >= capacity) {
            uint growBy = ((uint*)p)[3];
            // A zero grow-by becomes half the capacity, at least 1, but only once a buffer exists.
            // For example, a full array of capacity 8 with grow-by 0 grows to 12. An empty array
            // with no buffer and grow-by 0 gets max(0+1, 0+0) = 1 slot.
            if (((int*)p)[0] != 0 && growBy == 0) {
                growBy = Math.Max(1u, capacity >> 1);
            }
            // The max keeps room for at least the new item, even when capacity plus grow-by does
            // not exceed count.
            uint allocation = Math.Max(count + 1, capacity + growBy);
            // calloc zeroes every slot, so those past count start as zero.
            long* data = (long*)calloc(allocation, 8u);
            if (data == null) {
                // A null result from calloc is reported through AtlThrowImpl with this code before
                // the buffer is used.
                AtlThrowImpl(-2147024882);
            }
            long* old = (long*)(((int*)p)[0]);
            if (old != null) {
                memmove(data, old, count * 8);
                free(old);
            }
            ((int*)p)[0] = (int)data;
            ((uint*)p)[2] = allocation;
        }
        ((long*)(((int*)p)[0]))[count] = item;
        ((uint*)p)[1] = count + 1;
        // The result is the new item's index, which is the count before the add.
        return count;
    }

    internal static unsafe uint AtlArrayAdd(ATL.TabGroupElementArray* p, std.TabGroupElementItem* element) {
        // Both array types share the same 16-byte layout of 8-byte items, so the element array
        // reuses the group array's growth code unchanged.
        return AtlArrayAdd((ATL.TabGroupArray*)p, (std.TabGroupItem*)element);
    }

    // char_buffer's delete[].
    internal static unsafe void DeleteArray(int p) {
        // Going through uint keeps a 32-bit address with its top bit set from being sign-extended
        // into a different pointer before the void* overload deletes it.
        DeleteArray((void*)(uint)p);
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* _AtlGetStringResourceImage(HINSTANCE__* hInstance, HRSRC__* hResource, uint id) {
        return null;
    }

    internal static unsafe HINSTANCE__* AtlFindStringResourceInstance(uint id, ushort langId) {
        return null;
    }

    internal static unsafe void bxp(std.ch* p) { }
    internal static unsafe void bxq(std.ck* p) { }
    internal static void _Xlength() { }
    internal static unsafe void LoadString(ATL.bu* p, HINSTANCE__* hInstance, uint id) { }
    internal static unsafe void LoadString(ATL.bj* p, HINSTANCE__* hInstance, uint id) { }
    internal static unsafe void Reallocate(ATL.CStringW* p, int nLength) { }
    internal static unsafe void Fork(ATL.CStringW* p, int nLength) { }
    internal static unsafe void Reallocate(ATL.CStringA* p, int nLength) { }
    internal static unsafe void Fork(ATL.CStringA* p, int nLength) { }
    internal static unsafe void _Setp(std.PropertySharedPtr* p, CLongProp* _Px, std.at tag) { }
    internal static unsafe void _Setp(std.PropertySharedPtr* p, CFontInfoProp* _Px, std.at tag) { }
    internal static unsafe void _Setp(std.FontInfoSharedPtr* p, CFontInfo* _Px, std.at tag) { }
    internal static unsafe void _Setp(std.PropertySharedPtr* p, CBrushProperties* _Px, std.at tag) { }
    internal static unsafe void _Setp(std.PropertySharedPtr* p, CDashStyleProp* _Px, std.at tag) { }
    internal static unsafe void _Setp(std.PropertySharedPtr* p, CLineCapProp* _Px, std.at tag) { }
    internal static unsafe void _Setp(std.PropertySharedPtr* p, CColorProp* _Px, std.at tag) { }

    [DllImport("kernel32.dll")]
    internal static extern HRSRC__* FindResourceW(HINSTANCE__* hModule, ushort lpName, ushort lpType);

    [DllImport("ucrtbase.dll")]
    internal static extern ulong* __local_stdio_printf_options();

    [DllImport("ucrtbase.dll")]
    internal static extern int __stdio_common_vswprintf(ulong options, char* buffer, uint bufferCount, char* format, void* locale, sbyte* argList);

    [DllImport("ucrtbase.dll")]
    internal static extern int wmemcpy_s(char* dest, uint destSize, char* src, uint count);

    [DllImport("mfc140u.dll")]
    internal static extern void AfxThrowOleException(int sc);

    internal static void bsb() { }
    internal static void btf() { }
    internal static void bth() { }
    internal static void btj() { }
    internal static void btl() { }
    internal static void btn() { }
    internal static void btp() { }
    internal static void btr() { }
    internal static void btt() { }
    internal static void btv() { }
    internal static void btx() { }
    internal static void btz() { }
    internal static void bub() { }
    internal static void bud() { }
    internal static void buf() { }
    internal static void buh() { }
    internal static void buj() { }
    internal static void bvk() { }
    internal static void bvm() { }
    internal static void bvy() { }
    internal static void bwa() { }
    internal static void cco() { }
    internal static void ccq() { }
    internal static void ccs() { }
    internal static void ccu() { }
    internal static void ccw() { }
    internal static void ccy() { }
    internal static void cda() { }
    internal static void cdc() { }
    internal static void cde() { }
    internal static void cdg() { }
    internal static void cdi() { }
    internal static void cdk() { }
    internal static void cdm() { }
    internal static void cdo() { }
    internal static void cdq() { }
    internal static void cds() { }
    internal static void cec() { }
    internal static void cee() { }
    internal static void cey() { }
    internal static void cfa() { }
}
