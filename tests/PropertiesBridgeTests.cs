/*
 * Calls the properties-tab bridge functions in Module1 on hand-built native control blocks, then
 * checks both their return values and the state of the view model each block points to. Control
 * allocates a zeroed block and stores a GCHandle to the view model at the offset the bridge reads
 * for that control type. Each test casts the block to the control's type before calling. Some
 * tests also lay out ATL arrays, CStrings and group blocks by hand, so their field offsets must
 * match what the bridge reads.
 */
using System;
using System.Runtime.InteropServices;
using libProperties2;
using Xunit;

namespace GALNOLIN.Tests {
    // The properties tab's native controls as the bridge reads them: a gcroot (a GCHandle in a 4-byte slot) at the
    // control's offset, in memory from Module1's heap.
    public unsafe class PropertiesBridgeTests {
        /// <summary>
        /// Common signature for the per-control ShowWindow bridges, so one loop can drive them all.
        /// </summary>
        private unsafe delegate int ShowWindow(byte* p, int nCmdShow);

        /// <summary>
        /// The handle keeps viewModel reachable, and its IntPtr is narrowed to int for the 4-byte
        /// slot; a null viewModel gives a handle whose target is null.
        /// </summary>
        private static int Root(object viewModel) {
            return (int)GCHandle.ToIntPtr(GCHandle.Alloc(viewModel));
        }

        // A zeroed control block; the returned address has 16 bytes before it, for the slots at negative offsets.
        private static byte* Control(int offset, object viewModel) {
            // 64 zeroed bytes starting 16 before p, so slots from offset -16 to 44 fit; the
            // offsets used are -8, 4, 8 and 32.
            byte* p = (byte*)Module1.calloc(1u, 64u) + 16;
            *(int*)(p + offset) = Root(viewModel);
            return p;
        }

        [Fact]
        public void ComboBoxDrivesItsViewModel() {
            var model = new ComboBoxViewModel();
            var p = (CProperties2ComboBox*)Control(4, model);
            // The strings stay pinned for the whole block because the bridge receives raw char
            // pointers.
            fixed (char* apple = "Apple", banana = "Banana", cherry = "Cherry", ba = "ba", dates = "Dates", none = "x") {
                Module1.ComboBoxAddString(p, apple);
                Module1.ComboBoxAddString(p, banana);
                Module1.ComboBoxAddString(p, cherry);
                Assert.Equal(3, Module1.ComboBoxGetCount(p));
                Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, model.Values);

                Assert.Equal(2, Module1.ComboBoxSetCurSel(p, 2));
                Assert.Equal(2, Module1.ComboBoxGetCurSel(p));
                // "ba" selects Banana at index 1, so searching from -1 matches a prefix regardless
                // of case. "x" matches nothing, returns -1 and leaves the selection at 1.
                Assert.Equal(1, Module1.ComboBoxSelectString(p, -1, ba));
                Assert.Equal(1, Module1.ComboBoxGetCurSel(p));
                Assert.Equal(-1, Module1.ComboBoxSelectString(p, -1, none));
                Assert.Equal(1, Module1.ComboBoxGetCurSel(p));
                Assert.Equal(2, Module1.ComboBoxFindStringExact(p, -1, cherry));
                // FindStringExact needs the whole text, so "ba" is not found.
                Assert.Equal(-1, Module1.ComboBoxFindStringExact(p, -1, ba));

                // Adds Dates as a fourth item and selects it, giving count 4 and selection 3.
                Module1.ComboBoxSetNewItem(p, dates);
                Assert.Equal(4, Module1.ComboBoxGetCount(p));
                Assert.Equal(3, Module1.ComboBoxGetCurSel(p));

                Assert.Equal(0, Module1.ComboBoxEnableWindow(p, 0));
                Assert.False(model.IsEnabled);
                // A nonzero flag such as 7 enables.
                Module1.ComboBoxEnableWindow(p, 7);
                Assert.True(model.IsEnabled);

                Module1.ComboBoxResetContent(p);
                Assert.Equal(0, Module1.ComboBoxGetCount(p));
                Assert.Equal(-1, Module1.ComboBoxGetCurSel(p));
            }
        }

        [Fact]
        public void ComboBoxWithoutViewModelGivesNoSelection() {
            // The slot holds a handle to null: the bridge answers -1 for the selection, echoes the
            // index on set and returns 1 from EnableWindow.
            var p = (CProperties2ComboBox*)Control(4, null);
            Assert.Equal(-1, Module1.ComboBoxGetCurSel(p));
            Assert.Equal(3, Module1.ComboBoxSetCurSel(p, 3));
            Assert.Equal(1, Module1.ComboBoxEnableWindow(p, 1));
        }

        [Fact]
        public void ItemButtonChecksAndReleasesItsToggle() {
            var toggle = new ToggleViewModel();
            // The button's handle sits 8 bytes before its address.
            byte* p = Control(-8, toggle);
            var button = (CProperties2ItemButton*)p;
            Module1.ItemButtonSetCheck(button, 1);
            Assert.True(toggle.IsChecked);
            Assert.Equal(1, Module1.ItemButtonGetCheck(button));
            // Only 1 checks; 2 leaves the toggle unchecked and GetCheck reports 0.
            Module1.ItemButtonSetCheck(button, 2);
            Assert.False(toggle.IsChecked);
            Assert.Equal(0, Module1.ItemButtonGetCheck(button));

            // Freeing the toggle clears the slot to 0.
            Module1.ItemButtonFreeToggle(button);
            Assert.Equal(0, *(int*)(p - 8));
        }

        [Fact]
        public void SpinButtonAndEditSetTheirValues() {
            var spin = new GraphSpinButtonViewModel();
            var spinButton = (CProperties2GraphSpinButton*)Control(8, spin);
            Module1.GraphSpinButtonSetNumber(spinButton, 2.5f);
            Assert.Equal(2.5f, spin.Number);
            spin.Number = -4f;
            // The getter reads the model, so a change made on the view model side is seen.
            Assert.Equal(-4f, Module1.GraphSpinButtonGetNumber(spinButton));

            var edit = new CustomEditViewModel();
            fixed (char* text = "12 pt") {
                Module1.CustomEditSetWindowText((CProperties2CustomEdit*)Control(4, edit), text);
            }
            Assert.Equal("12 pt", edit.Text);
        }

        [Fact]
        public void ScaleFitOptionsSetTheImageFillPicker() {
            var picker = new ImageFillPickerViewModel();
            byte* p = Control(8, picker);
            *(int*)(p - 8) = *(int*)(p + 8);
            var option = (CProperties2ImgFillScaleFitOption*)p;

            // The two flags move opposite: true clears KeepImageSize and false sets it.
            Module1.ScaleFitOptionSetScaleToFit(option, true);
            Assert.True(picker.ScaleImageToFit);
            Assert.False(picker.KeepImageSize);
            Module1.ScaleFitOptionSetScaleToFit(option, false);
            Assert.False(picker.ScaleImageToFit);
            Assert.True(picker.KeepImageSize);

            Assert.Equal(1, Module1.ScaleFitOptionShowWindow(option, 5));
            Assert.True(picker.AreScaleFitOptionsVisible);
            Module1.ScaleFitOptionShowWindow(option, 0);
            Assert.False(picker.AreScaleFitOptionsVisible);
        }

        [Fact]
        public void ShowWindowShowsOnlyForShowAndShowNormal() {
            var controls = new (ShowWindow show, int offset, ElementViewModelBase model)[] {
                ((p, n) => Module1.ComboBoxShowWindow((CProperties2ComboBox*)p, n), 4, new ComboBoxViewModel()),
                ((p, n) => Module1.ItemButtonShowWindow((CProperties2ItemButton*)p, n), -8, new ToggleViewModel()),
                ((p, n) => Module1.GraphSpinButtonShowWindow((CProperties2GraphSpinButton*)p, n), 8, new GraphSpinButtonViewModel()),
                ((p, n) => Module1.CustomEditShowWindow((CProperties2CustomEdit*)p, n), 4, new CustomEditViewModel()),
                ((p, n) => Module1.TransparencyDraggerShowWindow((CProperties2TabTransparencyDragger*)p, n), 4, new ElementViewModelBase()),
                ((p, n) => Module1.ThicknessSelectorShowWindow((CProperties2TabThicknessSelector*)p, n), 4, new ElementViewModelBase()),
                ((p, n) => Module1.ParagraphButtonsShowWindow((CProperties2ParagraphButtons*)p, n), 4, new ElementViewModelBase()),
            };
            // Each control is hidden with 0 (SW_HIDE) and shown with 5 (SW_SHOW), and hiding
            // returns 1 for each type.
            foreach (var control in controls) {
                byte* p = Control(control.offset, control.model);
                Assert.Equal(1, control.show(p, 0));
                Assert.False(control.model.IsVisible);
                control.show(p, 5);
                Assert.True(control.model.IsVisible);
            }
            var last = controls[controls.Length - 1];
            // A fresh block for the last control checks that 6 (SW_MINIMIZE) hides and 1
            // (SW_SHOWNORMAL) shows.
            byte* q = Control(last.offset, last.model);
            last.show(q, 6);
            Assert.False(last.model.IsVisible);
            last.show(q, 1);
            Assert.True(last.model.IsVisible);
        }

        [Fact]
        public void TabSaveToolSettingsFollowTheCalls() {
            var model = new PropertiesTabViewModel();
            var tab = (CProperties2Tab*)Control(32, model);
            Module1.TabSetSaveToolSettingsVisible(tab, true);
            // Enabling with the last flag false, and later disabling with it true, both leave the
            // visibility set before in place.
            Module1.TabSetSaveToolSettingsEnabled(tab, true, default(PROPERTYID), false);
            Assert.True(Module1.TabIsSaveToolSettingsVisible(tab));
            Assert.True(Module1.TabIsSaveToolSettingsEnabled(tab));
            Module1.TabSetSaveToolSettingsEnabled(tab, false, default(PROPERTYID), true);
            Assert.True(Module1.TabIsSaveToolSettingsVisible(tab));
            Assert.False(Module1.TabIsSaveToolSettingsEnabled(tab));
            Module1.TabSetSaveToolSettingsVisible(tab, false);
            Assert.False(model.IsSaveToolSettingsVisible());
        }

        [Fact]
        public void TabKeepsItsViewAndGroupsInOrder() {
            var tab = (CProperties2Tab*)Control(32, new PropertiesTabViewModel());
            // Any 4-byte block serves as the view; the round trip checks the tab hands back the
            // same pointer.
            var view = (CWnd*)Module1.@new(4u);
            Module1.TabSetView(tab, view);
            Assert.True(Module1.TabGetView(tab) == view);

            long item;
            for (item = 1; item <= 6; item++) {
                // The same local is passed each time with a new value, yet the items read back as
                // 1 to 6, so the tab copies each 8-byte item.
                Module1.TabAddGroup(tab, (std.TabGroupItem*)&item);
            }
            int* groups = (int*)Module1.calloc(4u, 4u);
            // groups is a 16-byte array header, filled as data pointer at [0], count at [1] and
            // capacity at [2].
            Module1.TabGetGroups(tab, (ATL.TabGroupArray*)groups);
            Assert.Equal(6, groups[1]);
            Assert.True(groups[2] >= 6);
            for (int i = 0; i < 6; i++) {
                Assert.Equal(i + 1L, ((long*)groups[0])[i]);
            }

            // The selection's CString is passed by value: the call releases its reference.
            int* data = (int*)Module1.@new(24u);
            // CString header: length 1, allocated length 3, references 2, with characters at data
            // + 4. Starting at 2 makes the released reference leave 1 instead of freeing the
            // block.
            data[1] = 1; data[2] = 3; data[3] = 2;
            int selected = (int)(data + 4);
            Module1.TabSetSelected(tab, (ATL.bj*)&selected);
            Assert.Equal(1, data[3]);
        }

        [Fact]
        public void TabGroupGivesItsKindIdsAndElements() {
            // Group layout: kind at 4, two 64-bit ids at 8 and 16, and the element vector's begin,
            // end and capacity end as 32-bit addresses at 24, 28 and 32.
            byte* group = (byte*)Module1.calloc(1u, 40u);
            *(int*)(group + 4) = 3;
            *(long*)(group + 8) = 0x1122334455L;
            *(long*)(group + 16) = -2L;
            long* elements = (long*)Module1.@new(24u);
            elements[0] = 7; elements[1] = 8; elements[2] = 9;
            *(int*)(group + 24) = (int)elements;
            *(int*)(group + 28) = (int)(elements + 3);
            *(int*)(group + 32) = (int)(elements + 3);

            var g = (CProperties2TabGroup*)group;
            Assert.Equal((PROPTABGROUP)3, Module1.TabGroupGetKind(g));
            Assert.Equal(0x1122334455UL, Module1.chg(g));
            // -2 read as unsigned is ulong.MaxValue - 1.
            Assert.Equal(ulong.MaxValue - 1, Module1.chi(g));
            int* array = (int*)Module1.calloc(4u, 4u);
            Module1.TabGroupGetElements(g, (ATL.TabGroupElementArray*)array);
            Assert.Equal(3, array[1]);
            Assert.Equal(new long[] { 7, 8, 9 }, new[] { ((long*)array[0])[0], ((long*)array[0])[1], ((long*)array[0])[2] });

            // The element block starts at the first 8-byte element; cig reads the value at offset
            // 8 and cid the one at 16.
            var element = (CProperties2TabGroupElement*)elements;
            Assert.Equal(8UL, Module1.cig(element));
            Assert.Equal(9UL, Module1.cid(element));
        }

        [Fact]
        public void ColorBecomesColorref() {
            uint argb = 0x80112233;
            // The Gdiplus colour holds ARGB 0x80112233, and COLORREF is 0x00BBGGRR, so red and
            // blue swap and the alpha 0x80 is dropped.
            Assert.Equal(0x00332211u, Module1.ColorToCOLORREF((Gdiplus.Color*)&argb));
        }
    }
}
