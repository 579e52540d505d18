using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace SimpleMessage
{
    /// <summary>
    /// Builds a sprite font holding the characters that MessageTable lists; the \r\n pairs only
    /// split its rows and are left out.
    /// </summary>
    [ContentProcessor(DisplayName = "MessageTable Font")]
    public class MessageFontProcessor : FontDescriptionProcessor
    {
        public override SpriteFontContent Process(FontDescription input, ContentProcessorContext context)
        {
            foreach (string message in MessageTable.Messages)
            {
                foreach (char c in message.Replace("\r\n", ""))
                {
                    input.Characters.Add(c);
                }
            }
            return base.Process(input, context);
        }
    }
}
