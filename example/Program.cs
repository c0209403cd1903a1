/*
 * Encrypts each command-line argument with both helpers, prints each ciphertext beside its
 * decryption, then prints the sign key and stored message.
 */
using System;
using Telnoza.Game.SDK;

foreach (string text in args)
{
    string cipher = EncryptHelper.Encrypt(text);
    Console.WriteLine($"EncryptHelper: {cipher} -> {EncryptHelper.Decrypt(cipher)}");
    cipher = CoreHelper.Encrypt(text);
    Console.WriteLine($"CoreHelper: {cipher} -> {CoreHelper.Decrypt(cipher)}");
}
Console.WriteLine($"Sign key: {SecurityConst.GetSignKey()}");
Console.WriteLine($"Message: {SecurityConst.GetRandomMsg()}");
