public class TypingEffect
{
}
