/*
 * Declares an empty class with no fields, methods or behavior.
 */
namespace ZensaZa
{
    class Block
    {
    }
}
