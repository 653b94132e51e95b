/*
 * Drives SctLayout through single passes with a hand-set Event.current and checks the rectangles
 * recorded in GUI.Drawn and the values its controls return. A held slider, a focused field, a used
 * click and the last content height carry over from one pass to the next.
 */
using System;
using SCTCommon;
using UnityEngine;
using Xunit;

namespace SCTEndless.Tests
{
    public class LayoutTests
    {
        private static Event Send(EventType type, float x = 0f, float y = 0f) =>
            Event.current = new Event { type = type, mousePosition = new Vector2(x, y) };

        // A themed box from y 100 whose content ends at 180, then a row: a 96 px label and a button
        // taking the rest of the 300 px.
        private static bool BoxAndRow(SctLayout layout, int owner)
        {
            GUI.Drawn.Clear();
            layout.Begin(new Rect(10f, 100f, 300f, 400f), owner);
            layout.BeginBox();
            layout.Space(72f);
            layout.EndBox();
            layout.BeginHorizontal();
            layout.Label("a", 96f);
            bool clicked = layout.Button("b");
            layout.EndHorizontal();
            layout.End();
            return clicked;
        }

        [Fact]
        public void A_row_after_a_box_places_its_cells_and_a_click_counts_once()
        {
            var layout = new SctLayout();
            Send(EventType.Repaint);
            Assert.False(BoxAndRow(layout, 1));
            // The row starts at 190, below the box: the label spans x 10 to 106, then a 4 px gap
            // leaves the button 300 − 96 − 4 = 200 px, and Bottom is 190 + 24 + 4 = 218.
            Assert.Equal(new[] { "Label (10, 190, 96, 24) a", "Box (110, 190, 200, 24) ", "Label (110, 190, 200, 24) b" }, GUI.Drawn);
            Assert.Equal(218f, layout.Bottom);

            // (150, 200) lies inside the button, 110..310 by 190..214; the same MouseDown given to
            // a second pass no longer counts.
            Send(EventType.MouseDown, 150f, 200f);
            Assert.True(BoxAndRow(layout, 1));
            Assert.False(BoxAndRow(layout, 1));
            // By this pass the box is drawn first: from y 100 and 86 high, so it ends at 186.
            Assert.Equal("Box (10, 100, 300, 86) ", GUI.Drawn[0]);
        }

        [Fact]
        public void Toolbar_cells_share_the_width_and_a_consumed_click_is_not_seen_below()
        {
            var layout = new SctLayout();
            Send(EventType.MouseDown, 250f, 10f);
            GUI.Drawn.Clear();
            layout.Begin(new Rect(0f, 0f, 300f, 400f), 2);
            // x 250 lands in the third cell, so the toolbar returns 2 rather than the 0 passed in.
            Assert.Equal(2, layout.Toolbar(0, new[] { "x", "y", "z" }));
            // The toolbar used the click, so an area check over the same strip misses it.
            Assert.False(layout.AreaClick(new Rect(0f, 0f, 300f, 24f), out _, out _));
            layout.End();
            // Cells are (300 − 2 × 4) / 3 ≈ 97.3 wide and the third starts at 2 × 101.3 ≈ 202.7;
            // each cell draws a box then a label, so the third cell's entries are at 4 and 5.
            Assert.Equal("Box (202.7, 0, 97.3, 24) ", GUI.Drawn[4]);
            Assert.Equal("Label (202.7, 0, 97.3, 24) <b>z</b>", GUI.Drawn[5]);
        }

        private static float _slider;
        private static string _text;

        private static void SliderAndField(SctLayout layout)
        {
            layout.Begin(new Rect(0f, 0f, 200f, 400f), 3);
            _slider = layout.Slider(_slider, 0f, 10f);
            _text = layout.TextField(_text, 3);
            layout.End();
        }

        [Fact]
        public void A_slider_follows_a_held_mouse_and_a_field_takes_keys_while_focused()
        {
            var layout = new SctLayout();
            _slider = 0f;
            _text = "";
            Send(EventType.MouseDown, 50f, 10f);
            SliderAndField(layout);
            // x 50 of 200 px on a 0 to 10 slider gives 2.5.
            Assert.Equal(2.5f, _slider);
            Send(EventType.MouseDrag, 150f, 300f);
            SliderAndField(layout);
            // While the button is held, the drag gives 150 / 200 × 10 = 7.5 even though y is far
            // below the slider.
            Assert.Equal(7.5f, _slider);
            Send(EventType.MouseUp, 150f, 300f);
            SliderAndField(layout);
            Send(EventType.MouseDrag, 0f, 10f);
            SliderAndField(layout);
            Assert.Equal(7.5f, _slider);

            foreach (char c in "abcd")
            {
                Event.current = new Event { type = EventType.KeyDown, character = c };
                SliderAndField(layout);
            }
            Assert.Equal("", _text);
            Send(EventType.MouseDown, 50f, 40f);
            SliderAndField(layout);
            Assert.True(SctLayout.IsTyping);
            foreach (char c in "abcd")
            {
                Event.current = new Event { type = EventType.KeyDown, character = c };
                SliderAndField(layout);
            }
            // The 3 passed to TextField caps the length, so the fourth key is dropped.
            Assert.Equal("abc", _text);
            Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.Backspace };
            SliderAndField(layout);
            Assert.Equal("ab", _text);
            Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.Return };
            SliderAndField(layout);
            Assert.False(SctLayout.IsTyping);
        }

        // A 100 px view over ten 24 px labels: 280 px of content.
        private static string Scroll(SctLayout layout, float wheel)
        {
            Event.current = new Event { type = EventType.ScrollWheel, delta = new Vector2(0f, wheel), mousePosition = new Vector2(10f, 50f) };
            GUI.Drawn.Clear();
            layout.Begin(new Rect(0f, 0f, 200f, 400f), 4);
            layout.BeginScroll(100f);
            for (int i = 0; i < 10; i++)
            {
                layout.Label("line " + i);
            }
            layout.EndScroll();
            layout.End();
            return GUI.Drawn.Find(d => d.EndsWith("line 0"));
        }

        [Fact]
        public void The_scroll_wheel_is_clamped_by_the_previous_content_height()
        {
            var layout = new SctLayout();
            // The first pass has no earlier content height, so the wheel cannot scroll yet.
            Assert.Equal("Label (0, 0, 192, 24) line 0", Scroll(layout, 5f));
            // With 280 px of content known, each wheel unit moves 20 px, so 5 gives 100.
            Assert.Equal("Label (0, -100, 192, 24) line 0", Scroll(layout, 5f));
            // 50 more would reach 1100, but the offset stops at 280 − 100 = 180.
            Assert.Equal("Label (0, -180, 192, 24) line 0", Scroll(layout, 50f));
        }
    }
}
