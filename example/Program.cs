// The host's part: the stand-in phone runs SMSapp, reading taps from standard input and
// printing the screen to standard output.
using System;
using WindowsPhone;

Phone.Run(new SMSapp.App(), Console.In, Console.Out);
