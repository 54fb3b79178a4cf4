/*
 * Keeps a fixed table of Portuguese problem descriptions addressed by position, plus a list of the
 * problems currently reported. The table has 216 entries indexed 0–215. Entries 5–7, 26–27 and
 * 36–39 hold only their own index as text, and the rest describe mains, battery, keypad, receiver,
 * expander, siren, phone line and per-zone faults. The class itself never reads the table or fills
 * the list, so neither the order of CurrentProblems nor its link to a table index is set here.
 */
using System.Collections.Generic;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol.Models
{
    public class Problems
    {
        /// <summary>
        /// Index map: 0 mains failure, 1–4 battery and auxiliary output faults, 8–11 keypads 1–4,
        /// 12–15 receivers 1–4, 16–19 PGM expanders 1–4, 20–25 zone expanders 1–6, 28–31 keypad
        /// tampers 1–4, 32–33 siren wire cut and short, 34 phone line cut, 35 event communication
        /// failure. Low sensor battery covers only zones 17–64 at zone + 23 (zone 17 → 40, zone 64
        /// → 87); tamper covers zones 1–64 at zone + 87 (zone 1 → 88); short circuit covers zones
        /// 1–64 at zone + 151 (zone 64 → 215). Any index outside 0–215 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string[] ProblemsDictionary = new[]
        {
            "Falta de Rede Elétrica", //0
            "Bateria Baixa", //1
            "Bateria Ausente ou Invertida", //2
            "Bateria em Curto-Circuito", //3
            "Sobrecarga na saída auxiliar", //4
            "05", //5
            "06", //6
            "07", //7
            "Problema no teclado 1", //8
            "Problema no teclado 2", //9
            "Problema no teclado 3", //10
            "Problema no teclado 4", //11
            "Problema no receptor 1", //12
            "Problema no receptor 2", //13
            "Problema no receptor 3", //14
            "Problema no receptor 4", //15
            "Problema no Expansor PGM 1", //16
            "Problema no Expansor PGM 2", //17
            "Problema no Expansor PGM 3", //18
            "Problema no Expansor PGM 4", //19
            "Problema no Expansor de Zonas 1", //20
            "Problema no Expansor de Zonas 2", //21
            "Problema no Expansor de Zonas 3", //22
            "Problema no Expansor de Zonas 4", //23
            "Problema no Expansor de Zonas 5", //24
            "Problema no Expansor de Zonas 6", //25
            "26", //26
            "27", //27
            "Tamper teclado 1", //28
            "Tamper teclado 2", //29
            "Tamper teclado 3", //30
            "Tamper teclado 4", //31
            "Corte do fio da sirene", //32
            "Curto-circuito no fio da sirene", //33
            "Corte de linha telefônica", //34
            "Falha ao comunicar evento", //35
            "36", //36
            "37", //37
            "38", //38
            "39", //39
            "Bateria baixa no sensor da zona 17", //40
            "Bateria baixa no sensor da zona 18", //41
            "Bateria baixa no sensor da zona 19", //42
            "Bateria baixa no sensor da zona 20", //43
            "Bateria baixa no sensor da zona 21", //44
            "Bateria baixa no sensor da zona 22", //45
            "Bateria baixa no sensor da zona 23", //46
            "Bateria baixa no sensor da zona 24", //47
            "Bateria baixa no sensor da zona 25", //48
            "Bateria baixa no sensor da zona 26", //49
            "Bateria baixa no sensor da zona 27", //50
            "Bateria baixa no sensor da zona 28", //51
            "Bateria baixa no sensor da zona 29", //52
            "Bateria baixa no sensor da zona 30", //53
            "Bateria baixa no sensor da zona 31", //54
            "Bateria baixa no sensor da zona 32", //55
            "Bateria baixa no sensor da zona 33", //56
            "Bateria baixa no sensor da zona 34", //57
            "Bateria baixa no sensor da zona 35", //58
            "Bateria baixa no sensor da zona 36", //59
            "Bateria baixa no sensor da zona 37", //60
            "Bateria baixa no sensor da zona 38", //61
            "Bateria baixa no sensor da zona 39", //62
            "Bateria baixa no sensor da zona 40", //63
            "Bateria baixa no sensor da zona 41", //64
            "Bateria baixa no sensor da zona 42", //65
            "Bateria baixa no sensor da zona 43", //66
            "Bateria baixa no sensor da zona 44", //67
            "Bateria baixa no sensor da zona 45", //68
            "Bateria baixa no sensor da zona 46", //69
            "Bateria baixa no sensor da zona 47", //70
            "Bateria baixa no sensor da zona 48", //71
            "Bateria baixa no sensor da zona 49", //72
            "Bateria baixa no sensor da zona 50", //73
            "Bateria baixa no sensor da zona 51", //74
            "Bateria baixa no sensor da zona 52", //75
            "Bateria baixa no sensor da zona 53", //76
            "Bateria baixa no sensor da zona 54", //77
            "Bateria baixa no sensor da zona 55", //78
            "Bateria baixa no sensor da zona 56", //79
            "Bateria baixa no sensor da zona 57", //80
            "Bateria baixa no sensor da zona 58", //81
            "Bateria baixa no sensor da zona 59", //82
            "Bateria baixa no sensor da zona 60", //83
            "Bateria baixa no sensor da zona 61", //84
            "Bateria baixa no sensor da zona 62", //85
            "Bateria baixa no sensor da zona 63", //86
            "Bateria baixa no sensor da zona 64", //87
            "Tamper na zona 1", //88
            "Tamper na zona 2", //89
            "Tamper na zona 3", //90
            "Tamper na zona 4", //91
            "Tamper na zona 5", //92
            "Tamper na zona 6", //93
            "Tamper na zona 7", //94
            "Tamper na zona 8", //95
            "Tamper na zona 9", //96
            "Tamper na zona 10", //97
            "Tamper na zona 11", //98
            "Tamper na zona 12", //99
            "Tamper na zona 13", //100
            "Tamper na zona 14", //101
            "Tamper na zona 15", //102
            "Tamper na zona 16", //103
            "Tamper na zona 17", //104
            "Tamper na zona 18", //105
            "Tamper na zona 19", //106
            "Tamper na zona 20", //107
            "Tamper na zona 21", //108
            "Tamper na zona 22", //109
            "Tamper na zona 23", //110
            "Tamper na zona 24", //111
            "Tamper na zona 25", //112
            "Tamper na zona 26", //113
            "Tamper na zona 27", //114
            "Tamper na zona 28", //115
            "Tamper na zona 29", //116
            "Tamper na zona 30", //117
            "Tamper na zona 31", //118
            "Tamper na zona 32", //119
            "Tamper na zona 33", //120
            "Tamper na zona 34", //121
            "Tamper na zona 35", //122
            "Tamper na zona 36", //123
            "Tamper na zona 37", //124
            "Tamper na zona 38", //125
            "Tamper na zona 39", //126
            "Tamper na zona 40", //127
            "Tamper na zona 41", //128
            "Tamper na zona 42", //129
            "Tamper na zona 43", //130
            "Tamper na zona 44", //131
            "Tamper na zona 45", //132
            "Tamper na zona 46", //133
            "Tamper na zona 47", //134
            "Tamper na zona 48", //135
            "Tamper na zona 49", //136
            "Tamper na zona 50", //137
            "Tamper na zona 51", //138
            "Tamper na zona 52", //139
            "Tamper na zona 53", //140
            "Tamper na zona 54", //141
            "Tamper na zona 55", //142
            "Tamper na zona 56", //143
            "Tamper na zona 57", //144
            "Tamper na zona 58", //145
            "Tamper na zona 59", //146
            "Tamper na zona 60", //147
            "Tamper na zona 61", //148
            "Tamper na zona 62", //149
            "Tamper na zona 63", //150
            "Tamper na zona 64", //151
            "Curto-circuito na Zona 1", //152
            "Curto-circuito na Zona 2", //153
            "Curto-circuito na Zona 3", //154
            "Curto-circuito na Zona 4", //155
            "Curto-circuito na Zona 5", //156
            "Curto-circuito na Zona 6", //157
            "Curto-circuito na Zona 7", //158
            "Curto-circuito na Zona 8", //159
            "Curto-circuito na Zona 9", //160
            "Curto-circuito na Zona 10", //161
            "Curto-circuito na Zona 11", //162
            "Curto-circuito na Zona 12", //163
            "Curto-circuito na Zona 13", //164
            "Curto-circuito na Zona 14", //165
            "Curto-circuito na Zona 15", //166
            "Curto-circuito na Zona 16", //167
            "Curto-circuito na Zona 17", //168
            "Curto-circuito na Zona 18", //169
            "Curto-circuito na Zona 19", //170
            "Curto-circuito na Zona 20", //171
            "Curto-circuito na Zona 21", //172
            "Curto-circuito na Zona 22", //173
            "Curto-circuito na Zona 23", //174
            "Curto-circuito na Zona 24", //175
            "Curto-circuito na Zona 25", //176
            "Curto-circuito na Zona 26", //177
            "Curto-circuito na Zona 27", //178
            "Curto-circuito na Zona 28", //179
            "Curto-circuito na Zona 29", //180
            "Curto-circuito na Zona 30", //181
            "Curto-circuito na Zona 31", //182
            "Curto-circuito na Zona 32", //183
            "Curto-circuito na Zona 33", //184
            "Curto-circuito na Zona 34", //185
            "Curto-circuito na Zona 35", //186
            "Curto-circuito na Zona 36", //187
            "Curto-circuito na Zona 37", //188
            "Curto-circuito na Zona 38", //189
            "Curto-circuito na Zona 39", //190
            "Curto-circuito na Zona 40", //191
            "Curto-circuito na Zona 41", //192
            "Curto-circuito na Zona 42", //193
            "Curto-circuito na Zona 43", //194
            "Curto-circuito na Zona 44", //195
            "Curto-circuito na Zona 45", //196
            "Curto-circuito na Zona 46", //197
            "Curto-circuito na Zona 47", //198
            "Curto-circuito na Zona 48", //199
            "Curto-circuito na Zona 49", //200
            "Curto-circuito na Zona 50", //201
            "Curto-circuito na Zona 51", //202
            "Curto-circuito na Zona 52", //203
            "Curto-circuito na Zona 53", //204
            "Curto-circuito na Zona 54", //205
            "Curto-circuito na Zona 55", //206
            "Curto-circuito na Zona 56", //207
            "Curto-circuito na Zona 57", //208
            "Curto-circuito na Zona 58", //209
            "Curto-circuito na Zona 59", //210
            "Curto-circuito na Zona 60", //211
            "Curto-circuito na Zona 61", //212
            "Curto-circuito na Zona 62", //213
            "Curto-circuito na Zona 63", //214
            "Curto-circuito na Zona 64" //215
        };

        /// <summary>
        /// Each entry is a full Item with its own key, value and type rather than a table index, so
        /// the description text is not attached automatically. Assigning through the setter
        /// replaces the list built by the constructor, and assigning null makes later reads of
        /// Count throw.
        /// </summary>
        public List<Item> CurrentProblems { get; set; }

        /// <summary>
        /// Field initializers run before this body, so ProblemsDictionary is already filled when
        /// the list is created, and every new instance allocates its own 216-entry array. Since the
        /// field is public and not readonly, both the reference and its elements can be changed
        /// after construction.
        /// </summary>
        public Problems()
        {
            // A fresh instance therefore reports no problems: CurrentProblems.Count is 0 rather
            // than the property being null.
            CurrentProblems = new List<Item>();
        }
    }
}
