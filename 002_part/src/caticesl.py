# caticeprovider's program: starts the label service, prints each result it reports, then runs
# one SendService call a line from standard input, "<method> <argument>", and prints its answer.
import sys
import clr
clr.AddReference("ESL_Com")
from ESL_Com import SendService
from System import Console


def on_result(message):
    print(message)
    sys.stdout.flush()


service = SendService()
service.GetResult += on_result
print(service.StartServe())
sys.stdout.flush()

while True:
    line = Console.ReadLine()
    if line is None:
        break
    line = line.strip()
    if not line:
        continue
    name, _, argument = line.partition(" ")
    try:
        method = getattr(service, name)
        print(method(argument) if argument else method())
    except Exception as error:
        print(error)
    sys.stdout.flush()
